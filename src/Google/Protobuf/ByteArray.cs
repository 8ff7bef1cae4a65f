/*
 * Provides byte-array helpers: a copy that picks its method by length, and an in-place reversal of
 * a whole array.
 */
using System;

namespace Google.Protobuf
{
    /// <summary>
    /// Helper methods to reuse code between <see cref="ByteString"/> and <see cref="ByteArray"/>.
    /// </summary>
    internal static class ByteArray
    {
        /// <summary>
        /// Copies longer than this many bytes go through Buffer.BlockCopy. Shorter ones use an
        /// element-by-element loop.
        /// </summary>
        private const int CopyThreshold = 12;        


        /// <summary>
        /// Copies <paramref name="count"/> bytes from <paramref name="src"/> at <paramref name="srcOffset"/> to <paramref name="dst"/>
        /// at <paramref name="dstOffset"/>.
        /// </summary>
        internal static void Copy(byte[] src, int srcOffset, byte[] dst, int dstOffset, int count)
        {
            if (count > CopyThreshold)
            {
                Buffer.BlockCopy(src, srcOffset, dst, dstOffset, count);
            }
            else
            {
                // With srcOffset 2 and count 5, the loop copies src[2] to src[6] into dst starting
                // at dstOffset. Bounds are enforced only by the array indexers.
                int stop = srcOffset + count;
                for (int i = srcOffset; i < stop; i++)
                {
                    dst[dstOffset++] = src[i];
                }
            }
        }

        /// <summary>
        /// Reverses the entire array.
        /// </summary>
        internal static void Reverse(byte[] bytes)
        {
            // The indices meet in the middle, so an odd-length array keeps its centre byte. Empty
            // or one-byte arrays never enter the loop.
            for (int lo = 0, hi = bytes.Length - 1; lo < hi; lo++, hi--)
            {
                byte tmp = bytes[lo];
                bytes[lo] = bytes[hi];
                bytes[hi] = tmp;
            }
        }
    }
}
