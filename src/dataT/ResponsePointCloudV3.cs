/*
 * Holds an int and 2048 inline points, 4 + 2048 × 12 = 24580 bytes when marshaled.
 */
namespace dataT
{
    using System.Runtime.InteropServices;

    public struct ResponsePointCloudV3
    {
        public int pointlength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public PointCloudV3[] points;
    }
}
