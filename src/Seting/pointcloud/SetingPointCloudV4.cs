/*
 * Decides whether a single radar point passes a viewer filter, with one static overload per filter
 * group: position box, range/angle/signal window, Doppler window, peak flag, ghost class, motion
 * type, bandwidth mode and sensor ID. The overloads are independent and stateless, so a caller
 * combines them by requiring every check it applies to return true. MapValue rescales a value from
 * one range to another.
 */
using DataSpace;
using UnityEngine;

namespace Seting.pointcloud
{
    public class SetingPointCloudV4
    {
        //点云[x,y,z] min_value : 点云坐标最小值  max_value : 点云坐标最大值
        public static bool ShowldDisplay(PointCloudV4 pointCloudV4,float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
        {
            // Both bounds are inclusive. If a min exceeds its max, no point passes. A NaN
            // coordinate fails every comparison, so such a point is hidden.
            return pointCloudV4.X >= minX &&
                    pointCloudV4.X <= maxX &&
                    pointCloudV4.Y >= minY &&
                    pointCloudV4.Y <= maxY &&
                    pointCloudV4.Z >= minZ &&
                   pointCloudV4.Z <= maxZ;
        }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4,
                                        float minrng_m, float maxrng_m,
                                        float minazi_deg, float maxazi_deg,
                                        float minele_deg, float maxele_deg,
                                        float minSNR_dB, float maxSNR_dB,
                                        float minRCS_dBsm, float maxRCS_dBsm) {
            // Range, azimuth, elevation, SNR and RCS must all lie in their inclusive windows, so
            // widening one window cannot let through a point that another window rejects.
            return pointCloudV4.rng_m >= minrng_m &&
                    pointCloudV4.rng_m <= maxrng_m &&
                    pointCloudV4.azi_deg >= minazi_deg &&
                    pointCloudV4.azi_deg <= maxazi_deg &&
                    pointCloudV4.ele_deg >= minele_deg &&
                    pointCloudV4.ele_deg <= maxele_deg &&
                    pointCloudV4.SNR_dB >= minSNR_dB &&
                    pointCloudV4.SNR_dB <= maxSNR_dB &&
                   pointCloudV4.RCS_dBsm >= minRCS_dBsm &&
                   pointCloudV4.RCS_dBsm <= maxRCS_dBsm;
        }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4, float mindpl_raw_mps, float maxdpl_raw_mps
                                        , float mindpl_unambi_mps, float maxdpl_unambi_mps)
        {
            // Both the raw and the unambiguous Doppler values are tested, so a point must fall
            // inside both windows at once.
            return pointCloudV4.dpl_raw_mps >= mindpl_raw_mps &&
                   pointCloudV4.dpl_raw_mps <= maxdpl_raw_mps &&
                   pointCloudV4.dpl_unambi_mps >= mindpl_unambi_mps &&
                   pointCloudV4.dpl_unambi_mps <= maxdpl_unambi_mps;
       }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4,byte is_peak)
        {
            // This is a ceiling, not an equality: passing 0 keeps only points whose Is_peak is 0,
            // while passing 1 keeps both 0 and 1.
            return pointCloudV4.Is_peak <= is_peak;
        }

        public static bool ShowldDisplay(byte is_Ghost_Value_0, byte is_Ghost_Value_1, byte is_Ghost_Value_2, byte is_Ghost_Value_3,
                                        byte is_Ghost_Value_4, byte is_Ghost_Value_5, byte is_Ghost_Value_6, byte is_Ghost_Value_7,
                                        PointCloudV4 pointCloudV4) {
            // Accepts the point if its Is_Ghost equals any of the eight values. To allow fewer
            // classes, repeat an allowed value in the spare slots, since duplicates change
            // nothing.
            return pointCloudV4.Is_Ghost == is_Ghost_Value_0 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_1 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_2 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_3 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_4 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_5 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_6 ||
                   pointCloudV4.Is_Ghost == is_Ghost_Value_7;
        }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4,byte motion_status_1, byte motion_status_2, byte motion_status_3)
        {
            // The same any-of match on motion_status, with three slots; repeating a value makes a slot add
            // nothing.
            return pointCloudV4.motion_status == motion_status_1 || pointCloudV4.motion_status == motion_status_2 || pointCloudV4.motion_status == motion_status_3;
        }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4, byte toggle_bandwidth_mode_1, byte toggle_bandwidth_mode_2)
        {
            return pointCloudV4.bandwidth_mode == toggle_bandwidth_mode_1 || pointCloudV4.bandwidth_mode == toggle_bandwidth_mode_2;
        }

        public static bool ShowldDisplay(PointCloudV4 pointCloudV4, sbyte sensorID_0, sbyte sensorID_1, sbyte sensorID_2, sbyte sensorID_3, sbyte sensorID_4, sbyte sensorID_5)
        {
            // A six-slot any-of match on sensorID. As with the other slot filters, repeating an
            // allowed ID fills an unused slot without widening the set.
            return pointCloudV4.sensorID == sensorID_0 ||
                   pointCloudV4.sensorID == sensorID_1 ||
                   pointCloudV4.sensorID == sensorID_2 ||
                   pointCloudV4.sensorID == sensorID_3 ||
                   pointCloudV4.sensorID == sensorID_4 ||
                   pointCloudV4.sensorID == sensorID_5;
        }

        public static float MapValue(float value, float inputMin, float inputMax, float outputMin, float outputMax)
        {
            // Offsets from inputMin. For input 0..10 and output 0..100, value 0 gives 0 and value
            // 10 gives 100.
            return (value - inputMin) / (inputMax - inputMin) * (outputMax - outputMin) + outputMin;
        }
    }
}
