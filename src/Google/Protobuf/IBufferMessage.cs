namespace Google.Protobuf
{
    /// <summary>
    /// Internal interface implemented by all generated message classes.
    /// This does not include users' own individually-generated message classes,
    /// which only implement <see cref="IMessage"/>. It does, however, include
    /// the well-known message types.
    /// </summary>
    public interface IBufferMessage : IMessage
    {
        /// <summary>
        /// Internal implementation of merging data from <paramref name="ctx"/> into this message.
        /// Users should never invoke this method directly.
        /// </summary>
        void InternalMergeFrom(ref ParseContext ctx);

        /// <summary>
        /// Internal implementation of writing this message to a <paramref name="ctx"/>.
        /// Users should never invoke this method directly.
        /// </summary>
        void InternalWriteTo(ref WriteContext ctx);
    }
}
