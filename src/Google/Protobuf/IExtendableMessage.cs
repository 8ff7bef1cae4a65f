using System;
using Google.Protobuf.Collections;

namespace Google.Protobuf
{
    /// <summary>
    /// Interface to be implemented by all messages that provide extensions.
    /// </summary>
    /// <remarks>
    /// This interface is implemented to allow for simpler reflection of messages that
    /// provide extensions.
    /// </remarks>
    /// <typeparam name="T">Type that implements this interface</typeparam>
    public interface IExtendableMessage<T> : IMessage<T>, IEquatable<T>, IDeepCloneable<T>
        where T : IExtendableMessage<T>
    {
        /// <summary>
        /// Gets the value of a single-valued extension.
        /// </summary>
        /// <remarks>
        /// If the extension has not been set, the default value is returned.
        /// </remarks>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        /// <returns></returns>
        TValue GetExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Gets the value of a repeated extension.
        /// </summary>
        /// <remarks>
        /// If the extension has not been set, an empty list is returned. Note that
        /// this method will not automatically register the extension in the message
        /// if it is not already present - developers must call <see cref="SetExtension{TValue}"/> instead.
        /// </remarks>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        /// <returns></returns>
        RepeatedField<TValue> GetExtension<TValue>(RepeatedExtension<T, TValue> extension);

        /// <summary>
        /// Gets the value of a repeated extension, automatically inserting an empty
        /// list if none is already present.
        /// </summary>
        /// <remarks>
        /// This is equivalent to the generated "Get" method for a repeated field.
        /// </remarks>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        /// <returns></returns>
        RepeatedField<TValue> GetOrInitializeExtension<TValue>(RepeatedExtension<T, TValue> extension);

        /// <summary>
        /// Sets the value of a single-valued extension.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        /// <param name="value"></param>
        void SetExtension<TValue>(Extension<T, TValue> extension, TValue value);

        /// <summary>
        /// Returns whether the extension is present in this message.
        /// For a repeated extension, this means "is it non-empty?" - an empty registered
        /// extension is considered equivalent to an unregistered extension.
        /// </summary>
        /// <remarks>
        /// For a repeated extension, this method is equivalent to checking whether 
        /// <c>GetExtension(extension).Count != 0</c>. For a singular extension, it
        /// is equivalent to checking whether the value is non-null.
        /// </remarks>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        /// <returns></returns>
        bool HasExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Clears the value of the given extension.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        void ClearExtension<TValue>(Extension<T, TValue> extension);

        /// <summary>
        /// Clears the value of the given repeated extension.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="extension"></param>
        void ClearExtension<TValue>(RepeatedExtension<T, TValue> extension);
    }
}
