#pragma warning disable 1591

namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// Base class for all descriptors.
    /// </summary>
    public interface IDescriptor
    {
        /// <summary>
        /// The unqualified name of the item this descriptor describes, e.g. the member name, type name, or enum value name.
        /// </summary>
        /// <remarks>
        /// Use <see cref="FullName"/> to access the fully-qualified name.
        /// </remarks>
        string Name { get; }

        /// <summary>
        /// The fully-qualified name of the item this descriptor describes, e.g. the member name, type name, or enum value name.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the file where this item was declared.
        /// </summary>
        FileDescriptor File { get; }
    }
}
