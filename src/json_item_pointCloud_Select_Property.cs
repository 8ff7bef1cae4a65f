/*
 * Fills one row of the selected-points list from ManageData's _pointCloudV4Select, and a click on
 * the row opens a detail popup for that point. JsonViewInfo loads or clears the row. The button
 * listener added in Start relies on objID_text to tell a filled row from a cleared one.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Net.Sockets;
using System;
using DataSpace;
using UnityEngine.Events;

public class json_item_pointCloud_Select_Property : MonoBehaviour, JsonViewExtend
{
    public Text text_Title;
    public Text text_x, text_y, text_z, text_type, objID_text;
    public Text text_rng_m, text_azi_deg, text_ele_deg,
        text_motion_status, text_dpl_unambi_maps,
        text_bandwidth_mode, text_SNR_dB, text_RCS_dBsm,
        text_Is_peak;

    public int indexID;

    private PointCloudV4 pointCloudV4;
    byte[] byteArray = new byte[4]; // 4

    public Button button;

    private void Start()
    {
        // Removing listeners first leaves exactly one handler, even if listeners were assigned
        // beforehand.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            // ClearInfo empties objID_text, so a blank row does not raise the popup, even though
            // pointCloudV4 still holds the last loaded point.
            if(!objID_text.text.Equals(""))
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Show_SelectPointCloud_Popup", pointCloudV4);
        });
    }
    public void JsonViewInfo(int index)
    {
        // The title shows indexID, which this method does not update; only ScrollCellIndex or the
        // inspector sets it.
        text_Title.text = "{} " + indexID;

        if (Singleton<ManageData>.instance._pointCloudV4Select != null)
        {
            // Rows at or past the list count are cleared; a null list leaves the row untouched.
            if (index < Singleton<ManageData>.instance._pointCloudV4Select.Count)
            {
                pointCloudV4 = Singleton<ManageData>.instance._pointCloudV4Select[index];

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
            else
            {
                ClearInfo();
            }
        }
    }

    /// <summary>
    /// Empties every value label, objID_text included, which also stops the row's click from
    /// opening the popup.
    /// </summary>
    private void ClearInfo()
    {
        text_x.text = "";
        text_y.text = "";
        text_z.text = "";
        text_type.text = "";

        objID_text.text = ""; // status

        text_rng_m.text = "";
        text_azi_deg.text = "";
        text_ele_deg.text = "";
        text_motion_status.text = "";
        text_dpl_unambi_maps.text = "";

        text_bandwidth_mode.text = "";
        text_SNR_dB.text = "";
        text_RCS_dBsm.text = "";
        text_Is_peak.text = "";
    }

    private void ScrollCellIndex(int index)
    {
        this.gameObject.name = index.ToString();
        indexID = index;
    }
}
