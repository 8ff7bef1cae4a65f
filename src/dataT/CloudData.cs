/*
 * Holds an int and exactly five inline RequestCloudV3 records for fixed-size marshaling.
 */
namespace dataT
{
    using System.Runtime.InteropServices;

    public struct CloudData
    {
        public int length;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public RequestCloudV3[] points;
    }
}
