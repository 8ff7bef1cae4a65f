/*
 * Declares the fixed binary layouts of the image, obstacle, UDP, playback, status, radar
 * system-data, tracking and road-boundary records that cross the interop boundary. Each type is
 * data only; its field order, nested struct types, ByValArray sizes and StructLayout Pack value
 * together decide every byte offset. Larger records are built by nesting smaller ones: for
 * example, system_data_t embeds about twenty of the structs below, and RadarSystemData embeds
 * three packed ones. Adding, removing, reordering or retyping a field moves every later offset and
 * the total size of every struct that contains it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using dataT;

//namespace : DataSpace 
namespace DataSpace
{
    /******************** 通用数据类型 ********************/

    //坐标系
    [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
    public struct coord
    {
        /// <summary>
        /// Three floats make 12 bytes, and the struct is embedded inline wherever it is used: for
        /// example, the 32-element fBoxCountour takes 32 × 12 = 384 bytes.
        /// </summary>
        public float X;
        public float Y;
        public float Z;
    };

    /******************** 图像相关数据结构 ********************/
    [StructLayout(LayoutKind.Sequential)]
    public struct ImageData
    {
        /// <summary>
        /// With default packing, the double is aligned to 8, so 4 padding bytes follow id. The
        /// frame buffer is inline and always takes its full SizeConst bytes, whatever the image
        /// holds, so the struct totals 8 + 8 + 1166400 = 1166416 bytes. Marshaling expects the
        /// array to have exactly that many elements.
        /// </summary>
        public int id;
        public double nTimestamp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1166400)]
        public Byte[] imageFrameData;
    };

    /******************** 绕图软件 DDS 结构体 ********************/
    public struct tos_FreeSpaceObstacleData
    {
        /// <summary>
        /// This struct has no StructLayout attribute, but C# structs are sequential by default. The
        /// one-byte cdl_type is therefore followed by 3 padding bytes before id, at offset 4.
        /// </summary>
        public Byte cdl_type;
        public int id;
        public int iTotalCountourNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public coord[] fBoxCountour;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public coord[] fPos;
        public int iPassable;
    };

    /// <summary>
    /// Pack = 1 removes all padding, so this point is exactly 8 bytes, and the packed structs that
    /// nest it keep the same tight layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PointsCoordStr
    {
        public float x;
        public float y;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UdpHeaderStr
    {
        public UInt32 radar_frame;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UdpDataStr
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public PointsCoordStr[] baselink_pnts_coord;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UdpPkInfoInputStr_RegionData
    {
        /// <summary>
        /// With Pack = 1, the packet is 20 bytes: the 4-byte frame number is at offset 0, and the
        /// two 8-byte points are at offsets 4 and 12.
        /// </summary>
        public UdpHeaderStr header;
        public UdpDataStr data;
    }


    /******************** camera dataframe from terminal  ********************/
    public struct testinfo
    {
        public int id;
        public int a;
        public int b;
        public int c;
    }

    /******************** 通用控制与状态结构体 ********************/

    public struct KeyValueStatus
    {
        public int key;
    }

    public struct LabelConfig
    {
        /// <summary>
        /// Each *_len int sits before its fixed char buffer, and the buffer is marshaled at its
        /// full SizeConst length whatever that int says. No CharSet is set, so the default decides
        /// how many bytes each char takes.
        /// </summary>
        public int name_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public char[] name;
        public int place_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public char[] place;
        public int remarks_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public char[] remarks;
        public int hardwareVersion_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public char[] hardwareVersion;
        public int hardwareCoding_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public char[] hardwareCoding;
        public int installinfo_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 150)]
        public char[] installInfo;
        public int labeldata_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public char[] labeldata;
    }

    public struct MonitItemAbnormal
    {
        /// <summary>
        /// The 160-int buffer is always marshaled in full: 4 + 160 × 4 = 644 bytes.
        /// </summary>
        public int abnormalLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 160)]
        public int[] abnormalItem;
    }

    public struct MultipleGhostPointCloud
    {
        public AccuPointDataFrame allghostPoint;
    }

    public struct MvObjBriefReport
    {
        /// <summary>
        /// The coord is 12 bytes and the 18 single-byte flags add 18, giving 30. The struct's
        /// 4-byte alignment then adds 2 trailing padding bytes, for a marshaled size of 32.
        /// </summary>
        public coord debugPoint;
        public Byte obj_if_output;
        public Byte obj_if_remove;
        public Byte kf_success;
        public Byte abrupt_mv_guard;
        public Byte large_assct_guard;
        public Byte single_pnt_assctn;
        public Byte SOD_assctn;
        public Byte temp;
        public Byte newborn_type;
        public Byte motion_state;
        public Byte ghost_det_type;
        public Byte whl_dpl_det;
        public Byte occlusion_state;
        public Byte shape_cmpnst_SDE;
        public Byte shape_cmpnst_sideLine;
        public Byte bbx_filter;
        public Byte water_splash;
        public Byte obj_merge;
    }

    public struct OcclusionFreeSpace
    {
        public FreeSpaceData occlusion;
    }

    public struct OnHeart
    {
        public int heartdata;
    }

    public struct PlayBackSectionData
    {
        public int StartTime;
        public int EndTime;
        public int Filename_len;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public char[] Filename;
        public int type;
    }

    public struct PlayBackStatus
    {
        public int StartFrameID;
        public int BackStatus;
        public int StepValue;
    }

    public struct PlayRate
    {
        public float rate;
    }

    public struct UdpCounter
    {
        /// <summary>
        /// Five ints make 20 bytes. RadarPacketCount repeats this block six times in a fixed order
        /// after its three ints, so it is 12 + 6 × 20 = 132 bytes.
        /// </summary>
        public int recvPacketTotal;
        public int recvPacketLost;
        public int recvPacketDuplicate;
        public int recvFrameTotal;
        public int recvFrametLost;
    }

    public struct RadarPacketCount
    {
        public int radarId;
        public int windowType;
        public int windowSize;
        public UdpCounter totalCounter;
        public UdpCounter pointCounter;
        public UdpCounter perceptionCounter;
        public UdpCounter systemCounter;
        public UdpCounter debugCounter;
        public UdpCounter otherCounter;
    }

    public struct Recorder
    {
        /// <summary>
        /// The const members are static, so they take no space in an instance, and only the 4-byte
        /// recorderID is marshaled.
        /// </summary>
        public int recorderID;

        // recorderID values: 1 recording, 3 ended (as RequestRecorder sends them), 4 failed.
        public const int Recording = 1;
        public const int RecordingEnd = 3;
        public const int RecordingFailure = 4;
    }

    public struct RequestFeatureCommand
    {
        public int Command;
    }

    public struct RequestFramesCurrent
    {
        public int frameIndex;
    }

    public struct RequestPageStatus
    {
        public int PageIDStatus;
    }

    public struct RequestPathFiles
    {
        /// <summary>
        /// The 5000-element char buffer is marshaled at full length whatever pathLen holds, so this
        /// is one of the largest control records here.
        /// </summary>
        public int pathLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5000)]
        public char[] path;
    }

    public struct ResponseFramesData
    {
        public DataFrame dataFrame;
    }

    public struct ResponsePathFiles
    {
        public int dataPathID;
    }

    public struct SingleFileInfo
    {
        public int fileNameLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public char[] fileName;
        public int fileId;
        public int fileBeginCamFrameId;
        public int fileEndCamFrameId;
    }

    public struct SingleFileInfoArr
    {
        /// <summary>
        /// All 200 SingleFileInfo entries are laid out inline and marshaled whatever the value of
        /// fileInfoSize. Each entry holds an int, a 50-char name and three ints.
        /// </summary>
        public int fileInfoSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
        public SingleFileInfo[] fileInfo;
    }

    public struct SysStatus
    {
        /// <summary>
        /// The layout is an int (offset 0), a coord (4), a float (16), a coord (20) and a float
        /// (32), then the three UInt16 ports at 36, 38 and 40. That ends at 42 bytes, and 4-byte
        /// alignment pads the struct to 44.
        /// </summary>
        public int mode;
        public coord radarMountPos;
        public float radarMountYaw;
        public coord ladarMountPos;
        public float ladarMountYaw;
        public UInt16 cmdPort;
        public UInt16 dataPort;
        public UInt16 videoPort;
    }

    public enum TrackTypes
    {
        /// <summary>
        /// Because each member has an explicit value, reordering the members does not change the
        /// number any member stands for.
        /// </summary>
        DADAR = 0,
        LIDAR = 1,
        RADAR_DLL = 2,
        RADAR_BASE_DLL = 3,
        GHOST = 4,
        DEBUG = 5,
        DEBUG_DLL = 6,
        DEBUG_BASE_DLL = 7,
    }

    /******************** DDS 结构体 ********************/

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ObvafenRadarCaliInfo_t
    {
        /// <summary>
        /// With Pack = 1, the byte is followed directly by three floats, for 13 bytes in all.
        /// cali_info_t below has the same fields without Pack and is 16 bytes, because 3 padding
        /// bytes follow cali_state, so the two layouts are not byte-compatible.
        /// </summary>
        public byte cali_state;
        public float yaw_cali_deg;
        public float pitch_cali_deg;
        public float roll_cali_deg;
    }

    //雷达系统状态
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct obvafen_radar_active_error_t
    {
        /// <summary>
        /// Twenty UInt16 values make 40 bytes. The struct has the same shape as active_error_t.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public UInt16[] err;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RadarVehicleTypeInfo
    {

        /// <summary>
        /// With Pack = 1, the four UInt16 fields, four Int16 fields and one byte total 17 bytes.
        /// The unpacked vehicle_info_t has the same fields and is 18 bytes, because of one trailing
        /// padding byte.
        /// </summary>
        public UInt16 brand_info;

        public UInt16 vehicle_length_mm;

        public UInt16 vehicle_width_mm;

        public UInt16 wheel_base_mm;

        public Int16 radar_rear_x_mm;

        public Int16 radar_rear_y_mm;

        public Int16 radar_ground_z_mm;

        public Int16 head_front_x_mm;

        public Byte mount_direction;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RadarSystemData
    {
        /// <summary>
        /// Because of Pack = 1, the three members sit at offsets 0, 40 and 57, and the struct is 40
        /// + 17 + 13 = 70 bytes.
        /// </summary>
        public obvafen_radar_active_error_t active_error;

        public RadarVehicleTypeInfo vehicle_type_info;

        public ObvafenRadarCaliInfo_t radar_cali_info;
    }


    /******************** DDS 历史结构体 ********************
     * input_if ：底层输入接口数据类型
     ************************************************************************/
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct header_t
    {
        /// <summary>
        /// With default packing, sync_word takes offsets 0 to 7, version is at 8 and data_type at
        /// 10. Five padding bytes follow, so frame_cnt is at 16, frame_ts_ns at 24 and
        /// publish_ts_ns at 32, for 40 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt16[] sync_word;
        // 协议版本信息
        // 协议内容变更系统软件需互相兼容
        public UInt16 version;
        // 消息类型
        public Byte data_type;
        public UInt64 frame_cnt;
        // 时间戳 精确到 ns
        public UInt64 frame_ts_ns;

        public UInt64 publish_ts_ns;
    }

    /******************** sdk input to abstraction module ******************/
    [StructLayout(LayoutKind.Sequential)]
    public struct sync_data_t
    {
        /// <summary>
        /// The three status bytes are padded to offset 4, and the six UInt32 fields fill offsets 4
        /// to 27. Four more padding bytes put the UInt64 at 32, so the struct is 40 bytes.
        /// </summary>
        public Byte ptp_sync_status;
        public Byte frame_sync_status;
        public Byte chirp_sync_mode;
        public UInt32 target_time_us;
        public UInt32 short_chirp_center_us;
        public UInt32 long_chirp_center_us;
        public UInt32 sync_step_us;
        public UInt32 boot_to_sync_time_us;
        public UInt32 sync_cost_time_us;
        public UInt64 sync_start_time_us;

    }

    [StructLayout(LayoutKind.Sequential)]
    public struct summary_err_reason_t
    {
        /// <summary>
        /// Ten UInt16 values make 20 bytes, all at 2-byte alignment, so there is no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public UInt16[] val;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct cali_info_t
    {
        public Byte cali_state;
        public float yaw_cali_deg;
        public float pitch_cali_deg;
        public float roll_cali_deg; // add for N02 V2.3
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct vehicle_info_t
    {
        public UInt16 brand_info;               // N02 V2.2
        public UInt16 vehicle_length_mm;
        public UInt16 vehicle_width_mm;
        public UInt16 wheel_base_mm;
        public Int16 radar_rear_x_mm;
        public Int16 radar_rear_y_mm;
        public Int16 radar_ground_z_mm;
        public Int16 head_front_x_mm;           // N02 V2.2
        public Byte mount_direction;            // N02 V2.3
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct dump_data_t
    {
        /// <summary>
        /// The 1536-byte register buffer is always marshaled in full, so the struct is 2 + 2 + 1536
        /// = 1540 bytes. useful_len is a separate field that is not tied to the array length.
        /// </summary>
        public UInt16 is_useful;
        public UInt16 useful_len; // in byte, max 1536
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1536)]
        public Byte[] dump_reg;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct blindness_data_t
    {
        public UInt16 blindness_prob;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct radar_log_t
    {
        /// <summary>
        /// This buffer is char rather than Byte, unlike dump_reg, so its marshaled byte width
        /// follows the struct's CharSet, not just SizeConst.
        /// </summary>
        public UInt16 is_useful;
        public UInt16 useful_len; // in byte, max 1024
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public char[] data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct sw_version_t
    {
        /// <summary>
        /// Both 32-element char buffers are always marshaled in full, whatever string they hold.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] radar_sw_version; // 软件版本字符串，0可表示未知
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] sdk_sw_version;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct drop_detect_t
    {
        /// <summary>
        /// Three UInt16 values make 6 bytes.
        /// </summary>
        public UInt16 is_dropped;
        public UInt16 drop_prob;
        public UInt16 rsv;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct summary_error_t
    {
        /* software fp related error */
        public UInt16 blindness;
        public UInt16 internal_fault_0;
        public UInt16 alignment_incomplete;
        public UInt16 alignment_out_of_range;

        public UInt16 voltage_above_threshold;
        public UInt16 voltage_below_threshold;
        public UInt16 temp_high_fault;
        public UInt16 loss_comm_with_adc;
        public UInt16 invalid_data_from_adc;

        /* hardware fp related error */
        public UInt16 loss_comm_with_zone;
        public UInt16 invalid_data_from_zone;

        /* software comm/raw data related */
        public UInt16 internal_fault_1;
        public UInt16 internal_fault_2;

        /* data error */
        public UInt16 radar_data_invalid;
        public UInt16 radar_version_mismatch;

        /// <summary>
        /// The fifteen named UInt16 flags plus these five reserved slots make 20 values, or 40
        /// bytes, with no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt16[] rsv;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct hw_version_t
    {
        /// <summary>
        /// These buffers are Byte arrays, so their 11 + 5 + 40 = 56 bytes do not depend on CharSet.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public Byte[] formal_hw_ver; // 正式版号，字符串格式，若为0则表示未知或未获取
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Byte[] local_hw_ver; // 可由用户自行使用的版本号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public Byte[] radar_hw_pn;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct key_monitor_info_t
    {
        /// <summary>
        /// The leading byte is followed by one padding byte. vol_info_t then sits at offset 2 (12
        /// bytes), temp_info_t at 14 and resource_info_t at 18, for 22 bytes in all. The nested
        /// types may be declared later in the file; only their order here decides the layout.
        /// </summary>
        public Byte is_useful;
        public vol_info_t vol_info;
        public temp_info_t temp_info;
        public resource_info_t resource_info;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct vol_info_t
    {
        /// <summary>
        /// Four UInt16 fields plus the two-element MMIC_2V3 array make 12 bytes.
        /// </summary>
        public UInt16 vol_input;
        public UInt16 vol_SBC_4V1;
        public UInt16 vol_SBC_3V3;
        public UInt16 vol_SBC_1V8;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt16[] MMIC_2V3;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct temp_info_t
    {
        public Byte temp_SOC;
        public Byte temp_SBC;
        public Byte temp_PMIC;
        public Byte temp_MMIC;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct resource_info_t
    {
        public Byte CPU_load_M_core;
        public Byte CPU_load_A_core;
        public Byte stack_used_max;
        public Byte stack_ID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct key_module_status_t
    {
        /// <summary>
        /// The Int64 sets 8-byte alignment, so the single byte after it is followed by 7 padding
        /// bytes, and the struct is 16 bytes.
        /// </summary>
        public Int64 gPTP_TS_deviation_ns;
        public Byte power_off_act_status;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct fls_cnt_unit_t
    {
        /// <summary>
        /// Each unit is two UInt32 values, or 8 bytes. fls_cnt_t holds four of them inline, for 32
        /// bytes.
        /// </summary>
        public UInt32 store_flag;
        public UInt32 cnt;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct fls_cnt_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public fls_cnt_unit_t[] fls_count;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct misa_alert_mem_t
    {
        // 记录机械误配方位角、俯仰角中间告警量度值, 共5帧
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] yaw_array;
        // 记录机械误配方位角、俯仰角中间告警量度值, 共5帧
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] pitch_array;
        /// <summary>
        /// Two arrays of five floats (40 bytes) plus these two flag bytes make 42 bytes, and 4-byte
        /// alignment pads the struct to 44.
        /// </summary>
        public Byte yaw_final_judge_flag;
        public Byte pitch_final_judge_flag;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct invalid_reason_t
    {
        /// <summary>
        /// Five UInt16 values make 10 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt16[] err;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct uint8_t
    {
        /// <summary>
        /// This wraps one byte in a named struct type with size 1 and alignment 1. system_data_t
        /// uses it for state and is_valid, so those fields marshal as a single byte.
        /// </summary>
        public Byte bt;
    };

    [StructLayout(LayoutKind.Sequential)]
    // 自顶
    public unsafe struct system_data_t
    {
        /// <summary>
        /// Members are laid out in declared order with default packing, and each nested struct is
        /// aligned to its largest primitive. header_t is 40 bytes, so state lands at offset 40.
        /// Inserting, dropping or reordering any member shifts every later member.
        /// </summary>
        public header_t header;
        public uint8_t state; // SDK_FSM_STATE
        public active_error_t active_error;
        public vehicle_info_t vehicle_type_info;
        public cali_info_t radar_cali_info;
        public sw_version_t sw_version;
        public dump_data_t dump_data;
        public blindness_data_t blindness_opt;
        public sync_data_t sync_data;
        public summary_error_t active_error_summary;
        public radar_log_t radar_log;
        public drop_detect_t drop_detect_data;
        public hw_version_t hw_version;
        public key_monitor_info_t key_monitor_info;
        public key_module_status_t key_module_status;
        public fls_cnt_t fls_cnt;
        public misa_alert_mem_t misa_alert_mem;

        public summary_err_reason_t err_reason;
        public invalid_reason_t invalid_reason;
        public uint8_t is_valid;
    };

    //轨迹
    [StructLayout(LayoutKind.Sequential)]
    public struct Point2D
    {
        /// <summary>
        /// Two floats make 8 bytes. TrackingBox_Status_t embeds 12 of these as trajectoryPoint.
        /// </summary>
        public float X;
        public float Y;
    }

    //轨迹
    [StructLayout(LayoutKind.Sequential)]
    public struct TrackingBox_Status_t
    {
        /// <summary>
        /// The two leading bytes are padded to offset 4, and the four ints fill offsets 4 to 19.
        /// The twelve floats occupy 20 to 67, and the 12 trajectory points occupy 68 to 163, so
        /// each box is 164 bytes.
        /// </summary>
        public Byte cdl_type;
        public byte target_index;
        public int dataType;
        public int moving_status;
        public int ClassificationType;
        public int ObjectId;
        public float CenterX;                   //目标中心点x坐标
        public float CenterY;                   //目标中心点y坐标
        public float CenterZ;                   //目标中心点z坐标
        public float Yaw;                       //目标朝向
        public float Length;                    //目标长度
        public float Width;                     //目标宽度
        public float Height;                    //目标高度
        public float vel;                       //目标速度
        public float time;                      //目标时间
        public float yawrate;                   //目标偏航率
        public float heading;                   //目标航向
        public float acceleration;              //目标加速度
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Point2D[] trajectoryPoint;
    }


   

    [StructLayout(LayoutKind.Sequential)]
    public struct TrackingBoxes_type_t
    {
        /// <summary>
        /// The int plus nine inline 164-byte boxes make 4 + 9 × 164 = 1480 bytes. All nine are
        /// marshaled whatever tboxlength holds.
        /// </summary>
        public int tboxlength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public TrackingBox_Status_t[] trackingBoxes;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct TrackBoxs
    {
        /// <summary>
        /// All 300 TrackingBox entries are inline, so marshaling expects the array to have exactly
        /// 300 elements.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
        public TrackingBox[] trackingBoxes;
    }

    //道路边界
    public struct tos_polyline_seg_t
    {
        /// <summary>
        /// This struct is sequential by default. The valid byte is followed by 3 padding bytes,
        /// then seven floats, for 32 bytes.
        /// </summary>
        public byte valid;
        public float coef_3;
        public float coef_2;
        public float coef_1;
        public float coef_0;
        public float start_x_m;                  //线段起点x坐标
        public float end_x_m;                    //线段终点x坐标
        public float rmse;
    }

    public enum tos_cplm_border_indicator_e
    {
        /// <summary>
        /// The enum has the default int underlying type, so it takes 4 bytes wherever it is
        /// embedded, such as main_border.
        /// </summary>
        CPLM_LEFT_DOMINENT = 0, //左边界为主导边界
        CPLM_RIGHT_DOMINENT = 1,//右边界为主导边界
        CPLM_NONE_DOMINENT = 2, //无主导边界

    }

    [StructLayout(LayoutKind.Sequential)]
    public struct tos_parallel_road_boundary
    {
        public tos_polyline_seg_t polyline;     //道路边界线的多段线
        /// <summary>
        /// The 32-byte polyline plus these two bytes make 34 bytes, and 4-byte alignment pads the
        /// struct to 36.
        /// </summary>
        public byte is_guardrail;               //是否可以作为护栏使用
        public byte merged_guardrail_idx;       //被哪个护栏合并, 0xFF-未知, 0x8F-无效
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct tos_parallel_road_t
    {
        /// <summary>
        /// seg_num comes before eight inline road segments, and pure_etl comes after them. All
        /// eight segments are marshaled whatever seg_num holds.
        /// </summary>
        public byte seg_num;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public tos_parallel_roadseg_t[] road_segs;

        // for debug
        public byte pure_etl;
    }

    //车道线算法
    [StructLayout(LayoutKind.Sequential)]
    public struct tos_parallel_roadseg_t
    {
        /// <summary>
        /// The lanes buffer always marshals eight entries whatever lane_num holds. ramp_type and
        /// main_border are int-based enums, so each takes 4 bytes.
        /// </summary>
        public byte road_id;                    //道路id
        public byte lane_num;                   //车道线数量, 可能为0，第一条车道线为自车所在车道
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public tos_parallel_laneseg_tag[] lanes;     //车道线
        public tos_parallel_road_boundary lbdr;      //道路边界
        public tos_parallel_road_boundary rbdr;
        public float standard_lane_width;        //标准车道宽
        public float length;                     //道路长度
        public tos_cplm_ramp_area_type_e ramp_type; //匝道类型
        public tos_cplm_border_indicator_e main_border; //主导边界标志

    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct active_error_t
    {
        /// <summary>
        /// This struct has the same 20 × UInt16 shape as obvafen_radar_active_error_t. With only
        /// 2-byte members, Pack makes no difference, and both are 40 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public UInt16[] err;
    }

    public enum tos_cplm_ramp_area_type_e
    {
        //道路区域(上匝道、下匝道)
        ROAD_NO_RAMP_AREA = 0,  //道路区域 
        ROAD_RAMP_IN_AREA = 1,  //匝道口区域
        ROAD_RAMP_OUT_AREA = 2, //匝道出口区域
    }

};
