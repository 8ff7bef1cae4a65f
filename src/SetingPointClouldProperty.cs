/*
 * Binds a settings panel to filter values held on the shared ManageData singleton, so that editing
 * a control changes the stored value at once. Start first fills each input field from ManageData
 * and then attaches a listener that parses the text back into the same member. Toggles write a
 * fixed code when on and a reset code when off. A row of color-mode buttons acts as a group in
 * which one or none is selected; it updates ManageData._pointColorType and shows the matching
 * color chart. The mask object is shown or hidden by two handlers registered through
 * SingletonManager, but only while ManageData.Is_PointCloudPopupSeting is set, and
 * ChangeSetingPointCloud is the method here that sets that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Header below is only an inspector label, and each min/max pair shares one label, so the
/// field name is what tells the minimum and maximum apart.
/// </summary>
public class SetingPointClouldProperty : UIDrag
{
    [Header("X")]
    public InputField inputField_x_min;
    [Header("X")]
    public InputField inputField_max_x;
    [Header("Y")]
    public InputField inputField_Y_min;
    [Header("Y")]
    public InputField inputField_max_Y;
    [Header("Z")]
    public InputField inputField_Z_min;
    [Header("Z")]
    public InputField inputField_max_Z;
    [Header("rng_m")]
    public InputField inputField_rng_m_min;
    [Header("rng_m")]
    public InputField inputField_rng_m_max;
    [Header("azi_deg")]
    public InputField inputField_azi_deg_min;
    [Header("azi_deg")]
    public InputField inputField_azi_deg_max;
    [Header("ele_deg")]
    public InputField inputField_ele_deg_min;
    [Header("ele_deg")]
    public InputField inputField_ele_deg_max;
    /// <summary>
    /// Each of the three motion-status toggles writes to its own ManageData member, so their codes
    /// 1, 2 and 3 are stored separately rather than as one combined value.
    /// </summary>
    [Header("montion_status")]
    public Toggle toggle_montion_status_1;
    [Header("montion_status")]
    public Toggle toggle_montion_status_2;
    [Header("montion_status")]
    public Toggle toggle_montion_status_3;
    [Header("dpl_unambi_mps")]
    public InputField inputField_dpl_unambi_mps_min;
    [Header("dpl_unambi_mps")]
    public InputField inputField_dpl_unambi_mps_max;
    [Header("dpl_raw_mps")]
    public InputField inputField_dpl_raw_mps_min;
    [Header("dpl_raw_mps")]
    public InputField inputField_dpl_raw_mps_max;
    [Header("bandwidth_mode")]
    public Toggle toggle_bandwidth_mode_1;
    [Header("bandwidth_mode")]
    public Toggle togglebandwidth_mode_2;
    [Header("SNR_db")]
    public InputField inputField_SNR_db_min;
    [Header("SNR_db")]
    public InputField inputField_SNR_db_max;
    [Header("RCS_dBsm")]
    public InputField inputField_RCS_dBsm_min;
    [Header("RCS_dBsm")]
    public InputField inputField_RCS_dBsm_max;
    /// <summary>
    /// Is_peak is an input field rather than a toggle, and its text is parsed as a byte.
    /// </summary>
    [Header("Is_peak")]
    public InputField inputField_Is_peak;
    /// <summary>
    /// There are eight ghost toggles, one for each code from 0 to 7.
    /// </summary>
    [Header("Is_ghost")]
    public Toggle toggle_ghost_0;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_1;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_2;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_3;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_4;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_5;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_6;
    [Header("Is_ghost")]
    public Toggle toggle_ghost_7;
    /// <summary>
    /// While this popup object is active in the hierarchy, ChangeSetingPointCloud leaves the popup
    /// flag unchanged.
    /// </summary>
    [Header("多雷达设置弹窗")]
    public GameObject SensorPopupOBJ;
    /// <summary>
    /// This mask is shown or hidden only by the two mode handlers, and only while the popup flag is
    /// set.
    /// </summary>
    [Header("mask")]
    public GameObject maskUIObJ;

    //颜色显示模式选择
    [Header("Color Mode")]
    public List<Button> buttonsColor = new List<Button>();
    /// <summary>
    /// Must line up with buttonsColor by index, because button i shows chart i and
    /// SwitchSelectItemToggle indexes both lists with the same i, so there must be at least as many
    /// charts as buttons.
    /// </summary>
    [Header("Color chart")]
    public List<GameObject> allColorCharts = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        // Both mode handlers are handed to SingletonManager.AttachMethod; the branch below then
        // runs once the handler that matches the current accumulation setting, so the mask matches
        // that mode when the panel starts.
        SingletonManager.Instance.AttachMethod(OnInstancedAccuSetingUI);
        SingletonManager.Instance.AttachMethod(OnSingleSetingUI);
        if (Singleton<ManageData>.instance.Is_Display_AccumuationPoint)
        {
            OnInstancedAccuSetingUI();
        }
        else
        {
            OnSingleSetingUI();
        }

        // Each numeric field follows the same three steps: show the current ManageData value,
        // clear the listeners added at runtime, then attach a parser. The text is filled before
        // the new listener exists, so this first assignment does not write back through the
        // lambda.
        inputField_x_min.text = Singleton<ManageData>.instance.pointcloud_X_min.ToString();
        inputField_x_min.onValueChanged.RemoveAllListeners();
        inputField_x_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            // The TryParse result is ignored, and on failure tmp is 0. An empty or partly typed
            // entry therefore stores 0 until the text parses: typing "-5" stores 0 after the "-"
            // and -5 after the "5".
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_X_min = tmp;
        });
        inputField_max_x.text = Singleton<ManageData>.instance.pointcloud_X_max.ToString();
        inputField_max_x.onValueChanged.RemoveAllListeners();
        inputField_max_x.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_X_max = tmp;
        });
        inputField_Y_min.text = Singleton<ManageData>.instance.pointcloud_Y_min.ToString();
        inputField_Y_min.onValueChanged.RemoveAllListeners();
        inputField_Y_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_Y_min = tmp;
        });
        inputField_max_Y.text = Singleton<ManageData>.instance.pointcloud_Y_max.ToString();
        inputField_max_Y.onValueChanged.RemoveAllListeners();
        inputField_max_Y.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_Y_max = tmp;
        });
        inputField_Z_min.text = Singleton<ManageData>.instance.pointcloud_Z_min.ToString();
        inputField_Z_min.onValueChanged.RemoveAllListeners();
        inputField_Z_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_Z_min = tmp;
        });
        inputField_max_Z.text = Singleton<ManageData>.instance.pointcloud_Z_max.ToString();
        inputField_max_Z.onValueChanged.RemoveAllListeners();
        inputField_max_Z.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_Z_max = tmp;
        });
        inputField_rng_m_min.text = Singleton<ManageData>.instance.pointcloud_rng_m_min.ToString();
        inputField_rng_m_min.onValueChanged.RemoveAllListeners();
        inputField_rng_m_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_rng_m_min = tmp;
        });
        // The maximum range is kept in pointcloud_rng_max, without the _m that its minimum,
        // pointcloud_rng_m_min, has.
        inputField_rng_m_max.text = Singleton<ManageData>.instance.pointcloud_rng_max.ToString();
        inputField_rng_m_max.onValueChanged.RemoveAllListeners();
        inputField_rng_m_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_rng_max = tmp;
        });
        inputField_azi_deg_min.text = Singleton<ManageData>.instance.pointcloud_azi_deg_min.ToString();
        inputField_azi_deg_min.onValueChanged.RemoveAllListeners();
        inputField_azi_deg_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_azi_deg_min = tmp;
        });
        inputField_azi_deg_max.text = Singleton<ManageData>.instance.pointcloud_azi_deg_max.ToString();
        inputField_azi_deg_max.onValueChanged.RemoveAllListeners();
        inputField_azi_deg_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_azi_deg_max = tmp;
           
        });
        inputField_ele_deg_min.text = Singleton<ManageData>.instance.pointcloud_ele_deg_min.ToString();
        inputField_ele_deg_min.onValueChanged.RemoveAllListeners();
        inputField_ele_deg_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_ele_deg_min = tmp;
        });
        inputField_ele_deg_max.text = Singleton<ManageData>.instance.pointcloud_ele_deg_max.ToString();
        inputField_ele_deg_max.onValueChanged.RemoveAllListeners();
        inputField_ele_deg_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_ele_deg_max = tmp;
        });
        inputField_dpl_unambi_mps_min.text = Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_min.ToString();
        inputField_dpl_unambi_mps_min.onValueChanged.RemoveAllListeners();
        inputField_dpl_unambi_mps_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_min = tmp;
        });
        inputField_dpl_unambi_mps_max.text = Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_max.ToString();
        inputField_dpl_unambi_mps_max.onValueChanged.RemoveAllListeners();
        inputField_dpl_unambi_mps_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_dpl_unambi_mps_max = tmp;
        });
        inputField_dpl_raw_mps_min.text = Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_min.ToString();
        inputField_dpl_raw_mps_min.onValueChanged.RemoveAllListeners();
        inputField_dpl_raw_mps_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_min = tmp;
        });
        inputField_dpl_raw_mps_max.text = Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_max.ToString();
        inputField_dpl_raw_mps_max.onValueChanged.RemoveAllListeners();
        inputField_dpl_raw_mps_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_dpl_raw_mps_max = tmp;
        });

        inputField_SNR_db_min.text = Singleton<ManageData>.instance.pointcloud_SNR_dB_min.ToString();
        inputField_SNR_db_min.onValueChanged.RemoveAllListeners();
        inputField_SNR_db_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_SNR_dB_min = tmp;
        });
        inputField_SNR_db_max.text = Singleton<ManageData>.instance.pointcloud_SNR_dB_max.ToString();
        inputField_SNR_db_max.onValueChanged.RemoveAllListeners();
        inputField_SNR_db_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_SNR_dB_max = tmp;
        });
        inputField_RCS_dBsm_min.text = Singleton<ManageData>.instance.pointcloud_RCS_dBsm_min.ToString();
        inputField_RCS_dBsm_min.onValueChanged.RemoveAllListeners();
        inputField_RCS_dBsm_min.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_RCS_dBsm_min = tmp;
        });
        inputField_RCS_dBsm_max.text = Singleton<ManageData>.instance.pointcloud_RCS_dBsm_max.ToString();
        inputField_RCS_dBsm_max.onValueChanged.RemoveAllListeners();
        inputField_RCS_dBsm_max.onValueChanged.AddListener((value) =>
        {
            float tmp;
            float.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_RCS_dBsm_max = tmp;
        });
        // Because the text is parsed as a byte, only whole numbers from 0 to 255 are kept; text
        // such as "1.5", "256" or "-1" fails and stores 0.
        inputField_Is_peak.text = Singleton<ManageData>.instance.pointcloud_Is_peak.ToString();
        inputField_Is_peak.onValueChanged.RemoveAllListeners();
        inputField_Is_peak.onValueChanged.AddListener((value) =>
        {
            byte tmp;
            byte.TryParse(value, out tmp);
            Singleton<ManageData>.instance.pointcloud_Is_peak = tmp;
        });
        // Toggles store codes, not booleans: on writes the toggle's own number, here 1, and off
        // writes 0. Toggle states reach ManageData only when a toggle changes, because Start does
        // not copy stored values into them.
        toggle_montion_status_1.onValueChanged.RemoveAllListeners();
        toggle_montion_status_1.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.pointcloud_motion_status_1 = 1;
            else
                Singleton<ManageData>.instance.pointcloud_motion_status_1 = 0;
        });
        toggle_montion_status_2.onValueChanged.RemoveAllListeners();
        toggle_montion_status_2.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.pointcloud_motion_status_2 = 2;
            else
                Singleton<ManageData>.instance.pointcloud_motion_status_2 = 0;
        });
        toggle_montion_status_3.onValueChanged.RemoveAllListeners();
        toggle_montion_status_3.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.pointcloud_motion_status_3 = 3;
            else
                Singleton<ManageData>.instance.pointcloud_motion_status_3 = 0;
        });
        // The bandwidth toggles use the same scheme, with codes 1 and 2, each kept in its own
        // member.
        toggle_bandwidth_mode_1.onValueChanged.RemoveAllListeners();
        toggle_bandwidth_mode_1.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.pointcloud_bandwidth_mode_1 = 1;
            else
                Singleton<ManageData>.instance.pointcloud_bandwidth_mode_1 = 0;
        });
        togglebandwidth_mode_2.onValueChanged.RemoveAllListeners();
        togglebandwidth_mode_2.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.pointcloud_bandwidth_mode_2 = 2;
            else
                Singleton<ManageData>.instance.pointcloud_bandwidth_mode_2 = 0;
        });
        // The ghost toggles use 255 rather than 0 for off, because toggle 0 stores 0 when on; if
        // off were also 0, both states of toggle 0 would store the same number. For example,
        // toggle 3 stores 3 when on and 255 when off.
        toggle_ghost_0.onValueChanged.RemoveAllListeners();
        toggle_ghost_0.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_0 = 0;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_0 = 255;
        });
        toggle_ghost_1.onValueChanged.RemoveAllListeners();
        toggle_ghost_1.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_1 = 1;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_1 = 255;
        });
        toggle_ghost_2.onValueChanged.RemoveAllListeners();
        toggle_ghost_2.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_2 = 2;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_2 = 255;
        });
        toggle_ghost_3.onValueChanged.RemoveAllListeners();
        toggle_ghost_3.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_3 = 3;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_3 = 255;
        });
        toggle_ghost_4.onValueChanged.RemoveAllListeners();
        toggle_ghost_4.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_4 = 4;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_4 = 255;
        });
        toggle_ghost_5.onValueChanged.RemoveAllListeners();
        toggle_ghost_5.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_5 = 5;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_5 = 255;
        });
        toggle_ghost_6.onValueChanged.RemoveAllListeners();
        toggle_ghost_6.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_6 = 6;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_6 = 255;
        });
        toggle_ghost_7.onValueChanged.RemoveAllListeners();
        toggle_ghost_7.onValueChanged.AddListener((value) =>
        {
            if (value)
                Singleton<ManageData>.instance.Pointcloud_isGhost_7 = 7;
            else
                Singleton<ManageData>.instance.Pointcloud_isGhost_7 = 255;
        });

        for(int i=0;i<buttonsColor.Count;i++)
        {
            // Copying i into index gives each closure its own value. A lambda that captured i
            // directly would see the loop's final value, so with three buttons every click would
            // pass 3 and index past the end of the list.
            int index = i;
            buttonsColor[index].onClick.RemoveAllListeners();
            buttonsColor[index].onClick.AddListener(()=>
            {
                SwitchSelectItemToggle(index);
            });
        }
    }

    /// <summary>
    /// 颜色显示模式
    /// </summary>
    public void SwitchSelectItemToggle(int index)
    {
        // The first step flips the clicked button. An unselected button is selected and its index
        // becomes _pointColorType; a selected button is cleared and _pointColorType becomes -1,
        // which is not a button index.
        if (!buttonsColor[index].GetComponent<ButtonCheckmark>().isOn)
        {
            buttonsColor[index].GetComponent<ButtonCheckmark>().OnSelect();
            Singleton<ManageData>.instance._pointColorType = index;
        }
        else
        {
            buttonsColor[index].GetComponent<ButtonCheckmark>().UnOnSelect();
            Singleton<ManageData>.instance._pointColorType = -1;
        }


        // isOn is read again after OnSelect or UnOnSelect, so this branch follows the new state.
        // Example with three buttons and button 1 on: clicking button 2 selects it, sets
        // _pointColorType to 2, shows chart 2, then clears buttons 0 and 1 and hides their charts.
        // Clicking button 2 again clears it, stores -1 and hides chart 2.
        if (buttonsColor[index].GetComponent<ButtonCheckmark>().isOn)
        {
            allColorCharts[index].SetActive(true);
            for (int i = 0; i < buttonsColor.Count; i++)
            {
                if (i != index)
                {
                    // Every other button is cleared and its chart hidden, whether or not it was
                    // selected.
                    buttonsColor[i].GetComponent<ButtonCheckmark>().UnOnSelect();
                    allColorCharts[i].SetActive(false);
                }
            }
        }
        else
        {
            allColorCharts[index].SetActive(false);
        }
    }
    
    /// <summary>
    /// 打开/关闭点云参数弹窗
    /// </summary>
    public void ChangeSetingPointCloud()
    {
        // The flag is updated only while the multi-radar popup is not active; otherwise the call
        // leaves Is_PointCloudPopupSeting as it was. The stored value is whether this panel is
        // active, so a call made after the panel is shown sets the flag, and one made after it is
        // hidden clears it.
        if (!SensorPopupOBJ.activeInHierarchy)
        {
            Singleton<ManageData>.instance.Is_PointCloudPopupSeting = this.gameObject.activeInHierarchy;
        }
    }
    void OnInstancedAccuSetingUI()
    {
        // When the popup flag is clear, this handler leaves the mask as it is.
        if (Singleton<ManageData>.instance.Is_PointCloudPopupSeting)
        {
            maskUIObJ.SetActive(true);
        }
    }
    void OnSingleSetingUI()
    {
        // This mirrors the accumulated handler: it hides the mask only while the popup flag is
        // set.
        if (Singleton<ManageData>.instance.Is_PointCloudPopupSeting)
        {
            maskUIObJ.SetActive(false);
        }
    }
}
