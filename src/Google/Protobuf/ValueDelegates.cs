namespace Google.Protobuf
{
    /// <summary>
    /// Reads a single value from the given parse context.
    /// </summary>
    internal delegate TValue ValueReader<out TValue>(ref ParseContext ctx);

    /// <summary>
    /// Writes a single value to the given write context.
    /// </summary>
    internal delegate void ValueWriter<T>(ref WriteContext ctx, T value);
}
