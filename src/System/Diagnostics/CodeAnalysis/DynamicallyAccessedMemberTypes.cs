/*
 * Declares a flags enum naming the kinds of members that may be reached dynamically; its values
 * combine with bitwise OR. PublicConstructors (0x0003) includes the PublicParameterlessConstructor
 * bit (0x0001).
 */
namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Kinds of members that may be accessed dynamically.
    /// </summary>
    [Flags]
    internal enum DynamicallyAccessedMemberTypes
    {
        None = 0,
        PublicParameterlessConstructor = 0x0001,
        PublicConstructors = 0x0003,
        NonPublicConstructors = 0x0004,
        PublicMethods = 0x0008,
        NonPublicMethods = 0x0010,
        PublicFields = 0x0020,
        NonPublicFields = 0x0040,
        PublicNestedTypes = 0x0080,
        NonPublicNestedTypes = 0x0100,
        PublicProperties = 0x0200,
        NonPublicProperties = 0x0400,
        PublicEvents = 0x0800,
        NonPublicEvents = 0x1000,
        Interfaces = 0x2000,
        /// <summary>
        /// The complement of None (0) sets every bit, so All covers every present and future flag.
        /// </summary>
        All = ~None
    }
}
