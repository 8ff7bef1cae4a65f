/*
 * Fills one row with the fields of a detected point from the current frame, or blanks the row when
 * its index lies past the frame's point count. JsonViewInfo is the JsonViewExtend entry that the
 * list calls with a row index. SelectJsonViewInfo fills the same labels from a point that is
 * handed in directly.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Net.Sockets;
using Newtonsoft.Json;
using DataSpace;

public class json_item_pointCloud_Property : MonoBehaviour, JsonViewExtend
{
    public Text text_Title;
    public Text text_x, text_y, text_z, text_type, objID_text;
    public Text text_rng_m, text_azi_deg, text_ele_deg,
        text_motion_status, text_dpl_raw_mps, text_dpl_unambi_maps,
        text_bandwidth_mode, text_SNR_dB, text_RCS_dBsm,
        text_Is_peak, text_Is_Ghost, text_azimuth_order;
    
    public int indexID;

    /// <summary>
    /// The last point shown; it is reassigned on each successful fill and kept when the row is
    /// blanked.
    /// </summary>
    private PointCloudV4 pointCloudV4;
    byte[] byteArray = new byte[4]; // 4

    public void JsonViewInfo(int index)
    {
        text_Title.text = "{} " + index;

        // When pointClouds is null, only the title changes and the values from the previous fill
        // stay on screen.
        if (Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds != null)
        {
            // pointcloudlength, not the array length, bounds the valid rows; any index at or past
            // it blanks the row.
            if (index < Singleton<ManageData>.instance._responseFramesData.dataFrame.pointcloudlength)
            {
                pointCloudV4 = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[index];

                text_x.text = string.Format("{0}",pointCloudV4.X);
                text_y.text = string.Format("{0}",pointCloudV4.Y);
                text_z.text = string.Format("{0}",pointCloudV4.Z);
                text_type.text = string.Format("{0}", pointCloudV4.type);

                objID_text.text = string.Format("{0}", pointCloudV4.matched_obj_id); // status

                text_rng_m.text =string.Format("{0}", pointCloudV4.rng_m);
                text_azi_deg.text =string.Format("{0}", pointCloudV4.azi_deg);
                text_ele_deg.text =string.Format("{0}", pointCloudV4.ele_deg);
                text_motion_status.text = string.Format("{0}", pointCloudV4.motion_status);
                text_dpl_raw_mps.text = string.Format("{0}", pointCloudV4.dpl_raw_mps);
                text_dpl_unambi_maps.text = string.Format("{0}", pointCloudV4.dpl_unambi_mps);

                text_bandwidth_mode.text =string.Format("{0}", pointCloudV4.bandwidth_mode);
                text_SNR_dB.text = string.Format("{0}", pointCloudV4.SNR_dB);
                text_RCS_dBsm.text = string.Format("{0}", pointCloudV4.RCS_dBsm);
                text_Is_peak.text = string.Format("{0}", pointCloudV4.Is_peak);
                text_Is_Ghost.text =string.Format("{0}", pointCloudV4.Is_Ghost);
                text_azimuth_order.text =string.Format("{0}", pointCloudV4.azimuth_order);
            }
            else
            {
                // Blanking every label keeps a previous frame's values off rows with no point
                // behind them.
                text_x.text = "";
                text_y.text = "";
                text_z.text = "";
                text_type.text = "";

                objID_text.text = ""; // status

                text_rng_m.text = "";
                text_azi_deg.text = "";
                text_ele_deg.text = "";
                text_motion_status.text = "";
                text_dpl_raw_mps.text = "";
                text_dpl_unambi_maps.text = "";

                text_bandwidth_mode.text = "";
                text_SNR_dB.text = "";
                text_RCS_dBsm.text = "";
                text_Is_peak.text = "";
                text_Is_Ghost.text = "";
                text_azimuth_order.text = "";
            }
        }
    }
    /// <summary>
    /// Fills from the given point with no bounds check. The title becomes a single space, and
    /// text_dpl_raw_mps, text_Is_Ghost and text_azimuth_order keep whatever they held.
    /// </summary>
    public void SelectJsonViewInfo(PointCloudV4 cloudV4)
    {
        text_Title.text = " ";
        pointCloudV4 = cloudV4;

        text_x.text = pointCloudV4.X.ToString() ?? "";
        text_y.text = pointCloudV4.Y.ToString() ?? "";
        text_z.text = pointCloudV4.Z.ToString() ?? "";
        text_type.text = pointCloudV4.type.ToString() ?? "";

        objID_text.text = pointCloudV4.matched_obj_id.ToString() ?? ""; // status

        text_rng_m.text = pointCloudV4.rng_m.ToString() ?? "";
        text_azi_deg.text = pointCloudV4.azi_deg.ToString() ?? "";
        text_ele_deg.text = pointCloudV4.ele_deg.ToString() ?? "";
        text_motion_status.text = pointCloudV4.motion_status.ToString() ?? "";
        text_dpl_unambi_maps.text = pointCloudV4.dpl_unambi_mps.ToString() ?? "";

        text_bandwidth_mode.text = pointCloudV4.bandwidth_mode.ToString() ?? "";
        text_SNR_dB.text = pointCloudV4.SNR_dB.ToString() ?? "";
        text_RCS_dBsm.text = pointCloudV4.RCS_dBsm.ToString() ?? "";
        text_Is_peak.text = pointCloudV4.Is_peak.ToString() ?? "";
    }

    /// <summary>
    /// Renames the row object to its index and stores the same index in indexID.
    /// </summary>
    private void ScrollCellIndex(int index)
    {
        this.gameObject.name = index.ToString();
        indexID = index;
    }
}
