/*
 * Pairs one point with a 1000-element inline char tag and two int fields. The tag is always
 * marshaled in full.
 */
namespace dataT
{
    using System.Runtime.InteropServices;

    public struct RequestCloudV3
    {
        public PointCloudV3 points;

        public int TagLen;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1000)]
        public char[] Tag;

        public int CountInfo;
    }
}
