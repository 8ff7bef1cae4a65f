#pragma warning disable 1591, 0612, 3021

namespace Google.Protobuf.Reflection
{

    /// <summary>The syntax level of a .proto file.</summary>
    public enum Syntax
    {
        /// <summary>
        /// Syntax `proto2`.
        /// </summary>
        Proto2 = 0,

        /// <summary>
        /// Syntax `proto3`.
        /// </summary>
        Proto3 = 1,

        /// <summary>
        /// Syntax that could not be determined.
        /// </summary>
        Unknown = 2,
    }
}
