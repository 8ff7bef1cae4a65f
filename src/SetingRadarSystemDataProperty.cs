/*
 * Shows live radar system status in a tree of collapsible layers and copies the whole record to
 * the clipboard as JSON. Start subscribes to the shared update event and unsubscribes in
 * OnDestroy. On each callback the panel refreshes at most once every fifth frame. It walks the
 * configured layers, and each layer's data type chooses a switch case that writes the matching
 * fields of the shared system record into that layer's value cells. Layers that are folded closed
 * are skipped, and a null array field leaves its cell showing whatever it held before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataSpace;
using Newtonsoft.Json;
using static StructPropertyInfo;

/// <summary>
/// Panel component built on UIDrag. It holds no copy of the radar data: every refresh reads the
/// current record from the ManageData singleton.
/// </summary>
public class SetingRadarSystemDataProperty : UIDrag
{
    /// <summary>
    /// Layers assigned in the inspector. GetDataTypeData reaches each section by a fixed index, not
    /// through the layer that was passed in. So index 0 must be the header layer, index 1 the state
    /// layer, and so on up to index 18 for the validity flag. Each layer's AllChildUIs must also
    /// list its value cells in the same order as the fields written for that case. Reordering
    /// either list sends values to the wrong cells, and a shorter list throws an index error.
    /// </summary>
    public List<JsonViewLayerKeyNameProperty> jsonViewLayerKeyNameProperties = new List<JsonViewLayerKeyNameProperty>();
    /// <summary>
    /// Button that puts the current system record on the clipboard.
    /// </summary>
    public Button button_Copy;
    private void Start()
    {
        // Subscribing here has a matching removal in OnDestroy. Without that removal, the static
        // event would keep calling this panel after it is destroyed.
        Feature_UpdateCallBack.OnUpdateCallBack += UpdateRadarSystemData;
        // Clearing first means that if Start ran again on the same button, the copy handler would
        // not be attached twice.
        button_Copy.onClick.RemoveAllListeners();
        button_Copy.onClick.AddListener(() =>
        {
            // Serializes the record as it is at click time, with indentation, and puts the text on
            // the system clipboard via GUIUtility. It does not depend on the refresh throttle or
            // on which layers are open.
            GUIUtility.systemCopyBuffer = JsonConvert.SerializeObject(Singleton<ManageData>.instance._system_Data_T, Formatting.Indented);
        });
    }
    /// <summary>
    /// Handler for the shared update event. It redraws every configured layer from the current
    /// system record, one GetDataTypeData call per layer.
    /// </summary>
    void UpdateRadarSystemData()
    {
        // The event still reaches this panel while it is hidden, because the subscription lasts
        // until destroy. Returning here keeps a hidden panel from doing any UI work.
        if (gameObject.activeInHierarchy == false) return;
        // Throttles refresh to frames whose count is a multiple of five. For example, frames 0, 5
        // and 10 redraw, while frames 1 to 4 only return. The values shown can therefore lag the
        // data by up to four frames.
        if(Time.frameCount % 5 ==0)
        {
            // The count is read once per refresh. Adding or removing layers takes effect on the
            // next refreshed frame.
            int LayerNumber = jsonViewLayerKeyNameProperties.Count;
            for (int i = 0; i < LayerNumber; i++)
            {
                // Each call reads the record from the singleton again, so all layers in one pass
                // see whatever record the singleton holds at that moment.
                GetDataTypeData(jsonViewLayerKeyNameProperties[i].Radar_System_Data_Type, Singleton<ManageData>.instance._system_Data_T);
            }
        }
        
    }

    /// <summary>
    /// Removes the handler added in Start so the static event holds no reference to this destroyed
    /// panel.
    /// </summary>
    private void OnDestroy()
    {
        Feature_UpdateCallBack.OnUpdateCallBack -= UpdateRadarSystemData;
    }

    /// <summary>
    /// Writes one section of the system record into the UI. The enum value picks the case, and each
    /// case uses its own hard-coded layer index. Most values go through string.Format with "{0}",
    /// which uses each value's default text form. Array fields become a bracketed, comma-separated
    /// list. For example, the array {1,2,3} is shown as "[1,2,3]". No case checks that AllChildUIs
    /// has enough entries or that each one carries a JsonViewValueProperty.
    /// </summary>
    void GetDataTypeData(radar_system_data _System_Data, system_data_t system_Data)
    {
        switch (_System_Data)
        {
            case radar_system_data.radar_header_t:
                {
                    // A layer that is folded closed is skipped entirely, so its cells keep their
                    // old text until it is opened and the next refresh comes.
                    if(jsonViewLayerKeyNameProperties[0].isOnFlod)
                    {
                        // Cells 0 to 4 of the header layer take version, data type, frame count
                        // and the two nanosecond timestamps, in that order.
                        jsonViewLayerKeyNameProperties[0].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.header.version));
                        jsonViewLayerKeyNameProperties[0].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.header.data_type));
                        jsonViewLayerKeyNameProperties[0].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.header.frame_cnt));
                        jsonViewLayerKeyNameProperties[0].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.header.frame_ts_ns));
                        jsonViewLayerKeyNameProperties[0].AllChildUIs[4].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.header.publish_ts_ns));
                    }
                    break;
                }

            case radar_system_data.uint8_t_state:
                {
                    if(jsonViewLayerKeyNameProperties[1].isOnFlod)
                    {
                        // State is a single wrapped byte field, shown in decimal.
                        jsonViewLayerKeyNameProperties[1].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.state.bt));
                    }
                    break;
                }

            case radar_system_data.radar_active_error_t_active_error:
                {
                    if(jsonViewLayerKeyNameProperties[2].isOnFlod == true)
                    {
                        // If the error array is missing, nothing is written and the previous
                        // values stay on screen.
                        if(system_Data.active_error.err!=null)
                        {
                            // The loop always writes exactly twenty cells from the first twenty
                            // array entries. Both the layer's AllChildUIs and the err array need
                            // at least twenty entries here.
                            for(int i=0;i<20;i++)
                            {
                                // Each error code is shown as uppercase hex with no prefix or
                                // padding. For example, 10 becomes "A" and 255 becomes "FF".
                                jsonViewLayerKeyNameProperties[2].AllChildUIs[i].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error.err[i].ToString("X")));
                            }
                        }
                    }
                    break;
                }

            case radar_system_data.radar_vehicle_type_info_t:
                {
                    if(jsonViewLayerKeyNameProperties[3].isOnFlod == true)
                    {
                        // The nine cells follow the vehicle record's order: brand, length, width,
                        // wheel base, the three radar offsets, head front offset and mount
                        // direction.
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.brand_info));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.vehicle_length_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.vehicle_width_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.wheel_base_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[4].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.radar_rear_x_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[5].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.radar_rear_y_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[6].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.radar_ground_z_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[7].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.head_front_x_mm));
                        jsonViewLayerKeyNameProperties[3].AllChildUIs[8].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.vehicle_type_info.mount_direction));
                    }
                    break;
                }

            case radar_system_data.radar_cali_info_t:
                {
                    if(jsonViewLayerKeyNameProperties[4].isOnFlod == true)
                    {
                        // Calibration state first, then the yaw, pitch and roll calibration
                        // angles.
                        jsonViewLayerKeyNameProperties[4].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_cali_info.cali_state));
                        jsonViewLayerKeyNameProperties[4].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_cali_info.yaw_cali_deg));
                        jsonViewLayerKeyNameProperties[4].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_cali_info.pitch_cali_deg));
                        jsonViewLayerKeyNameProperties[4].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_cali_info.roll_cali_deg));
                    }
                    break;
                }

            case radar_system_data.radar_sw_version_t:
                {
                    if(jsonViewLayerKeyNameProperties[5].isOnFlod == true)
                    {
                        // Radar and SDK version are each guarded on their own. A null radar
                        // version still lets the SDK version update.
                        if(system_Data.sw_version.radar_sw_version != null)
                        {
                            // Version text goes through string.Concat and ShowValueTwo, a separate
                            // display path from ShowValue that is also used for the log text.
                            jsonViewLayerKeyNameProperties[5].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValueTwo(string.Concat(system_Data.sw_version.radar_sw_version));
                        }

                        if(system_Data.sw_version.sdk_sw_version != null)
                        {
                            jsonViewLayerKeyNameProperties[5].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValueTwo(string.Concat(system_Data.sw_version.sdk_sw_version));
                        }
                    }
                    break;
                }

            case radar_system_data.radar_dump_data_t:
                {
                    if(jsonViewLayerKeyNameProperties[6].isOnFlod == true)
                    {
                        jsonViewLayerKeyNameProperties[6].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.dump_data.is_useful));
                        jsonViewLayerKeyNameProperties[6].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.dump_data.useful_len));
                    }
                    break;
                }

            case radar_system_data.radar_blindness_data_t:
                {
                    if(jsonViewLayerKeyNameProperties[7].isOnFlod == true)
                    {
                        jsonViewLayerKeyNameProperties[7].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.blindness_opt.blindness_prob));
                    }
                    break;
                }

            case radar_system_data.radar_sync_data_t:
                {
                    if(jsonViewLayerKeyNameProperties[8].isOnFlod == true)
                    {
                        // The ten sync cells take the two sync statuses, the chirp mode and then
                        // the seven microsecond timing fields, in the order listed.
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.ptp_sync_status));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.frame_sync_status));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.chirp_sync_mode));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.target_time_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[4].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.short_chirp_center_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[5].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.long_chirp_center_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[6].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.sync_step_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[7].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.boot_to_sync_time_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[8].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.sync_cost_time_us));
                        jsonViewLayerKeyNameProperties[8].AllChildUIs[9].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.sync_data.sync_start_time_us));
                    }
                    break;
                }

           
            case radar_system_data.radar_summary_error_t:
                {
                    if(jsonViewLayerKeyNameProperties[9].isOnFlod == true)
                    {
                        // Cells 0 to 14 each take one named fault flag of the summary. Cell 15 is
                        // reserved for the rsv array below.
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.blindness));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.internal_fault_0));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.alignment_incomplete));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.alignment_out_of_range));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[4].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.voltage_above_threshold));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[5].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.voltage_below_threshold));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[6].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.temp_high_fault));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[7].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.loss_comm_with_adc));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[8].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.invalid_data_from_adc));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[9].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.loss_comm_with_zone));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[10].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.invalid_data_from_zone));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[11].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.internal_fault_1));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[12].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.internal_fault_2));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[13].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.radar_data_invalid));
                        jsonViewLayerKeyNameProperties[9].AllChildUIs[14].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.active_error_summary.radar_version_mismatch));

                        // The rsv array is the only guarded field in this section. When it is
                        // null, cell 15 keeps its previous text while the fifteen flags above
                        // still update.
                        if(system_Data.active_error_summary.rsv != null)
                        {
                            jsonViewLayerKeyNameProperties[9].AllChildUIs[15].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.active_error_summary.rsv) + "]");
                        }
                    }
                    break;
                }

            case radar_system_data.radar_log_t:
                {
                    if(jsonViewLayerKeyNameProperties[10].isOnFlod == true)
                    {
                        // Log validity and used length update even when the data array is missing.
                        jsonViewLayerKeyNameProperties[10].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_log.is_useful));
                        jsonViewLayerKeyNameProperties[10].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.radar_log.useful_len));
                        if(system_Data.radar_log.data!=null)
                        {
                            // Joins every element of the log data with no separator, then strips
                            // carriage returns and line feeds. For example, "ab\r\n" followed by
                            // "cd" becomes "abcd", which keeps the log on one line in its cell.
                            jsonViewLayerKeyNameProperties[10].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValueTwo(System.Text.RegularExpressions.Regex.Replace(string.Join("",system_Data.radar_log.data), @"[\r\n]",""));
                        }
                        
                    }
                    break;
                }

            case radar_system_data.radar_drop_detect_t:
                {
                    if(jsonViewLayerKeyNameProperties[11].isOnFlod == true)
                    {
                        // Drop state, drop probability and the reserved value, each through the
                        // default text form.
                        jsonViewLayerKeyNameProperties[11].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.drop_detect_data.is_dropped));
                        jsonViewLayerKeyNameProperties[11].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.drop_detect_data.drop_prob));
                        jsonViewLayerKeyNameProperties[11].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.drop_detect_data.rsv));
                    }
                    break;
                }

            case radar_system_data.radar_hw_version_t:
                {
                    if(jsonViewLayerKeyNameProperties[12].isOnFlod == true)
                    {
                        // Formal version, local version and part number are each null-checked on
                        // their own and shown as bracketed lists in cells 0 to 2.
                        if(system_Data.hw_version.formal_hw_ver!=null)
                        {
                            jsonViewLayerKeyNameProperties[12].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.hw_version.formal_hw_ver) + "]");
                        }

                        if(system_Data.hw_version.local_hw_ver!=null)
                        {
                            jsonViewLayerKeyNameProperties[12].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.hw_version.local_hw_ver) + "]");
                        }

                        if(system_Data.hw_version.radar_hw_pn!=null)
                        {
                            jsonViewLayerKeyNameProperties[12].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.hw_version.radar_hw_pn) + "]");
                        }
                    }
                    break;
                }

            case radar_system_data.radar_key_monitor_info_t:
                {
                    // Layer 13's own fold flag gates only the is_useful cell. The three nested
                    // groups below have their own fold flags and refresh even while the outer
                    // layer is folded closed.
                    if(jsonViewLayerKeyNameProperties[13].isOnFlod == true)
                    {
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.is_useful));
                    }

                    // Cells 1 to 3 of this layer are nested layers, not value cells. The
                    // GetComponent calls rely on those children carrying a
                    // JsonViewLayerKeyNameProperty with its own AllChildUIs.
                    if(jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().isOnFlod == true)
                    {
                        // Voltage group: cells 0 to 3 take the input and the three SBC rails. Cell
                        // 4 takes the MMIC array only when it is present.
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.vol_info.vol_input));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.vol_info.vol_SBC_4V1));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.vol_info.vol_SBC_3V3));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.vol_info.vol_SBC_1V8));
                        if( system_Data.key_monitor_info.vol_info.MMIC_2V3!=null)
                        {
                            jsonViewLayerKeyNameProperties[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[4].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.key_monitor_info.vol_info.MMIC_2V3) + "]");
                        }
                    }
                    if(jsonViewLayerKeyNameProperties[13].AllChildUIs[2].GetComponent<JsonViewLayerKeyNameProperty>().isOnFlod == true)
                    {
                        // Temperature group: SOC, SBC, PMIC and MMIC temperatures in cells 0 to 3.
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[2].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.temp_info.temp_SOC));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[2].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.temp_info.temp_SBC));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[2].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.temp_info.temp_PMIC));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[2].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.temp_info.temp_MMIC));
                    }

                    if(jsonViewLayerKeyNameProperties[13].AllChildUIs[3].GetComponent<JsonViewLayerKeyNameProperty>().isOnFlod == true)
                    {
                        // Resource group: the two CPU loads, maximum stack use and stack ID in
                        // cells 0 to 3.
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[3].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.resource_info.CPU_load_M_core));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[3].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.resource_info.CPU_load_A_core));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[3].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.resource_info.stack_used_max));
                        jsonViewLayerKeyNameProperties[13].AllChildUIs[3].GetComponent<JsonViewLayerKeyNameProperty>().AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_monitor_info.resource_info.stack_ID));
                    }
                    break;
                }

            case radar_system_data.radar_key_module_status_t:
                {
                    if(jsonViewLayerKeyNameProperties[14].isOnFlod == true)
                    {
                        // Time-stamp deviation in nanoseconds, then power-off action status.
                        jsonViewLayerKeyNameProperties[14].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_module_status.gPTP_TS_deviation_ns));
                        jsonViewLayerKeyNameProperties[14].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.key_module_status.power_off_act_status));
                    }
                    break;
                }

            case radar_system_data.radar_fls_cnt_t:
                {
                    if(jsonViewLayerKeyNameProperties[15].isOnFlod == true)
                    { 
                        // The count array is shown as one bracketed list in a single cell, and is
                        // skipped when null.
                        if(system_Data.fls_cnt.fls_count!=null )
                        {
                            jsonViewLayerKeyNameProperties[15].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.fls_cnt.fls_count) + "]");
                        }
                        
                    }
                    break;
                }

            case radar_system_data.radar_misa_alert_mem_t:
                {
                    if(jsonViewLayerKeyNameProperties[16].isOnFlod == true)
                    {
                        // The yaw and pitch arrays are each guarded on their own. The two judge
                        // flags after them always update while the layer is open.
                        if(system_Data.misa_alert_mem.yaw_array!=null)
                        {
                            jsonViewLayerKeyNameProperties[16].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.misa_alert_mem.yaw_array) + "]");
                        }

                        if(system_Data.misa_alert_mem.pitch_array!=null)
                        {
                            jsonViewLayerKeyNameProperties[16].AllChildUIs[1].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.misa_alert_mem.pitch_array) + "]");
                        }
                        jsonViewLayerKeyNameProperties[16].AllChildUIs[2].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.misa_alert_mem.yaw_final_judge_flag));
                        jsonViewLayerKeyNameProperties[16].AllChildUIs[3].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.misa_alert_mem.pitch_final_judge_flag));
                    }
                    break;
                }

            case radar_system_data.radar_invalid_reason_t:
                {
                    if(jsonViewLayerKeyNameProperties[17].isOnFlod == true)
                    {
                        // Invalid-reason codes are shown in decimal as a bracketed list, unlike
                        // the active errors above, which are shown as hex.
                        if(system_Data.invalid_reason.err!=null)
                        {
                            jsonViewLayerKeyNameProperties[17].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue("[" + string.Join(",",system_Data.invalid_reason.err) + "]");
                        }
                    }
                    break;
                }

            case radar_system_data.uint8_t_is_valid:
                {
                    if(jsonViewLayerKeyNameProperties[18].isOnFlod == true)
                    {
                        // Validity is a single wrapped byte, shown in decimal.
                        jsonViewLayerKeyNameProperties[18].AllChildUIs[0].GetComponent<JsonViewValueProperty>().ShowValue(string.Format("{0}",system_Data.is_valid.bt));
                    }
                    break;
                }

           
        }

    }


   
}
