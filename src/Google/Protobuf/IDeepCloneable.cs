namespace Google.Protobuf
{
    /// <summary>
    /// Allows different types to be deep-cloned without requiring a common base other than <see cref="object" />.
    /// </summary>
    /// <typeparam name="T">Self type, usually used for message types</typeparam>
    public interface IDeepCloneable<T>
    {
        /// <summary>
        /// Creates a deep clone of this object.
        /// </summary>
        /// <returns>A deep clone of this object.</returns>
        T Clone();
    }
}
