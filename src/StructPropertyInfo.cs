/*
 * Reflection helper that lists a type's public fields, plus an enum naming the sections of radar
 * system data.
 */
using System.Reflection;
using UnityEngine;

public class StructPropertyInfo
{
    /// <summary>
    /// 获取类型中的公共字段
    /// </summary>
    /// <typeparam name="T">要获取字段的类型</typeparam>
    /// <param name="obj"> 该类型的对象 </param>
    /// <returns></returns>
    public static FieldInfo[] GetAllFieldInfo<T>(T obj)
    {

       
        // Uses the compile-time type T, not obj's runtime type, and never reads obj. A derived
        // object passed through a base-typed variable lists only the base type's public fields.
        return typeof(T).GetFields();
    }

    /// <summary>
    /// The members get implicit values 0 to 18 in declaration order. Inserting or reordering
    /// members renumbers the ones after them.
    /// </summary>
    public enum radar_system_data
    {
        radar_header_t,
        uint8_t_state,
        radar_active_error_t_active_error,
        radar_vehicle_type_info_t,
        radar_cali_info_t,
        radar_sw_version_t,
        radar_dump_data_t,
        radar_blindness_data_t,
        radar_sync_data_t,
        radar_summary_error_t,

        radar_log_t,
        radar_drop_detect_t,
        radar_hw_version_t,
        radar_key_monitor_info_t,
        radar_key_module_status_t,
        radar_fls_cnt_t, 
        radar_misa_alert_mem_t,
        radar_invalid_reason_t,
        uint8_t_is_valid,
    }
}
