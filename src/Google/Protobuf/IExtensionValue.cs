using System;

namespace Google.Protobuf
{
    /// <summary>
    /// Non-generic interface used to represent an extension within an <see cref="ExtensionSet" />
    /// </summary>
    internal interface IExtensionValue : IEquatable<IExtensionValue>, IDeepCloneable<IExtensionValue>
    {
        void MergeFrom(ref ParseContext ctx);
        void MergeFrom(IExtensionValue value);
        void WriteTo(ref WriteContext ctx);
        int CalculateSize();
        bool IsInitialized();
        object GetValue();
    }
}
