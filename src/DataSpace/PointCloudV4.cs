using System.Runtime.InteropServices;

namespace DataSpace
{
    /******************** 点云 V4 ********************/
    // One radar point of DataFrame.pointClouds. Sequential and blittable: the field order is the wire order.
    [StructLayout(LayoutKind.Sequential)]
    public struct PointCloudV4
    {
        public float X;
        public float Y;
        public float Z;
        public byte type;
        public sbyte sensorID;
        public ushort matched_obj_id;
        public float rng_m;
        public float azi_deg;
        public float ele_deg;
        public byte motion_status;
        public float dpl_raw_mps;
        public float dpl_unambi_mps;
        public byte bandwidth_mode;
        public float SNR_dB;
        public float RCS_dBsm;
        public byte Is_peak;
        public byte Is_Ghost;
        public ushort azimuth_order;

        // SNR_dB carries no number (NaN) or one out of range (infinite).
        public bool SNR_db_isNULL()
        {
            return float.IsNaN(SNR_dB) || float.IsInfinity(SNR_dB);
        }
    }
}
