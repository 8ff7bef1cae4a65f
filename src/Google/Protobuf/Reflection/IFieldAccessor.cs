using System;

namespace Google.Protobuf.Reflection
{
    /// <summary>
    /// Accessor for single fields.
    /// </summary>
    public interface IFieldAccessor
    {
        /// <summary>
        /// Descriptor for the field accessed by this accessor.
        /// </summary>
        FieldDescriptor Descriptor { get; }

        /// <summary>
        /// Clears the field in the specified message. (For repeated fields,
        /// this clears the list.)
        /// </summary>
        void Clear(IMessage message);

        /// <summary>
        /// Fetches the field value. For repeated values, this will be an
        /// <c>IList</c> implementation.
        /// </summary>
        object GetValue(IMessage message);

        /// <summary>
        /// Indicates whether the field in the specified message is set.
        /// For proto3 fields that aren't explicitly optional, this throws an <see cref="InvalidOperationException"/>.
        /// </summary>
        bool HasValue(IMessage message);

        /// <summary>
        /// Mutator for the given field in the specified message. For repeated
        /// fields, this should be a mutable <c>IList</c> implementation.
        /// </summary>
        void SetValue(IMessage message, object value);
    }
}
