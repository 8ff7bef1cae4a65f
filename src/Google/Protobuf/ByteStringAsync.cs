/*
 * Reads a stream to its end into a MemoryStream and wraps the collected bytes as a ByteString.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Protobuf
{
    // Extracted into a separate class for the sake of using async/await.
    internal static class ByteStringAsync
    {
        internal static async Task<ByteString> FromStreamAsyncCore(Stream stream, CancellationToken cancellationToken)
        {
            // Seekable streams pre-size the buffer to the remaining bytes. The checked cast throws
            // OverflowException above int.MaxValue, and non-seekable streams start at capacity 0
            // and grow.
            var length = stream.CanSeek ? checked((int)(stream.Length - stream.Position)) : 0;
            var memoryStream = new MemoryStream(length);

            await stream.CopyToAsync(memoryStream, 81920, cancellationToken);

            // When the length equals the capacity, the internal buffer holds exactly the data and
            // is used whole. Otherwise ToArray trims it to the written length.
            return ByteString.AttachBytes(memoryStream.Length == memoryStream.Capacity ? memoryStream.GetBuffer() : memoryStream.ToArray());
        }
    }
}
