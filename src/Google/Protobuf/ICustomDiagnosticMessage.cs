namespace Google.Protobuf
{
    /// <summary>
    /// Message diagnostic formatting interface.
    /// </summary>
    public interface ICustomDiagnosticMessage : IMessage {
        /// <summary>
        /// Formats a message in a diagnostic string format.
        /// </summary>
        /// <returns>Message diagnostic string.</returns>
        string ToDiagnosticString();
    }
}
