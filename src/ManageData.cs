/*
 * Holds the shared state of the viewer as one lazily created object, reached through the inherited
 * static instance property, so every reader and writer sees the same values. It has no methods:
 * other code stores the latest server payloads, network settings, display toggles, point-cloud
 * filter ranges and simulation data here and reads them back later. Initializers give the starting
 * values when the single object is first built. Properties without an initializer start at their
 * type's default of false, 0 or null, so only initialized reference properties are non-null before
 * anything writes to them.
 */
using DataSpace;
using Newtonsoft.Json;
using ObvaFen.Testweb;
using Simulation.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 管理仿真相关数据，进行数据共享
/// </summary>
public class ManageData : Singleton<ManageData>
{
    public int networkMode;//0：原有网络模式  1：新网络模式
    public int _StartFrameID;//启动时请求FrameID开始编号
    public int _BackStatus;// 0:场景还原  1：回灌状态
    public int _StepValue;//步进值设置
    public int HeartCount { get; set; }//心跳包计数
    public string _ip { get; set; }//服务器IP

    /// <summary>
    /// These have no initializer, so they are zero until assigned.
    /// </summary>
    public int _cameraWidth { get; set; }
    public int _cameraHeight { get; set; }
    public string _serverProcess { get; set; }

    #region Server Data
    /// <summary>
    /// Each server-data property keeps only the latest value assigned; a new assignment replaces
    /// the previous reference, and nothing here keeps earlier frames.
    /// </summary>
    public DataSpace.OnHeart _onHeart { get; set; }
    public DataSpace.SysStatus _sysStatus { get; set; }
    public DataSpace.SysStatus _locationSysStatus { get; set; }
    public DataSpace.FrameCount _frameCount { get; set; }
    public DataSpace.ResponseFramesData _responseFramesData { get; set; }
    public int radarTrackCount { get; set; }
    public int _pointCloudConfigurationCount { get; set; }
    /// <summary>
    /// Byte arrays are held by reference, so a caller that changes the array after assigning it
    /// also changes what readers of this property see.
    /// </summary>
    public byte[] _cameraImageData { get; set; }
    public byte[] _roadBoundData { get; set; }
    public DataSpace.Recorder _recorder { get; set; }
    public bool _locationRecordingClose { get; set; }
    public bool _locationLabelPageOpen { get; set; }
    public DataSpace.FreeSpaceData _freeSpaceData { get; set; }
    public DataSpace.FreeSpaceObstacles _spaceObstacles { get; set; }
    public DataSpace.GuardRailList _guardRailList { get; set; }
    public DataSpace.FillBackResponsePathFiles _fillBackResponsePathFiles { get; set; }
    public DataSpace.SingleFileInfoArr _singleFileInfoArr { get; set; }
    public DataSpace.SingleFileInfo _singleFileInfo { get; set; }
    public DataSpace.AllEdit_Data_Collection _allEdit_Data_Collection { get; set; }
    public DataSpace.PlayBackSectionData _RequestPlayBackSectionData { get; set; }
    public float _playRate { get; set; }
    public bool _isPlayBackData { get; set; }
    #endregion

    public int _LanguagesID { get; set; } = 1;

    /// <summary>
    /// This is a public object that code can lock on; this class never takes the lock itself, and
    /// its properties do no locking of their own.
    /// </summary>
    public object _lookObject = new object();
    #region Localization
    /// <summary>
    /// Both dictionaries start empty, and this class adds no entries.
    /// </summary>
    public Dictionary<string, string> _Localization_Chinese = new Dictionary<string, string>();
    public Dictionary<string, string> _Localization_English = new Dictionary<string, string>();
    #endregion

    #region ServiceParmeter
    //点云数据大小
    public float PointCloudSize { get; set; } = 0.15f;
    //FrameData Port
    public string _port_FrameData { get; set; } = "55555";
    //CameraImage Port
    public string _port_Camera { get; set; } = "6666";
    //Command Port
    public string _port_Command { get; set; } = "44444";
    //请求时间间隔                
    public float _RequestintervalTime { get; set; } = 0.02f;
    //选择PointCloudV4数据
    public List<PointCloudV4> _pointCloudV4Select { get; set; } = new List<PointCloudV4>();
    #endregion

    #region Step
    /// <summary>
    /// _SetpIndex starts at 1, while _StepValue has no initializer and starts at 0.
    /// </summary>
    public int _SetpIndex { get; set; } = 1;
    #endregion

    #region  UI_ControlMethod
    //设置左侧UI界面状态
    public bool Is_ViewStatus_Top_Left { get; set; } = true;
    //隐藏自由空间，snr，RCS
    public bool Is_DisPlay_FreeSpace_Area { get; set; } = true;

    #endregion
    #region CameraView_MouseMoveParamenter
    // View_MouseMove
    public float Mouse_X { get; set; } = 1;
    /// <summary>
    /// The defaults pair Mouse_X at 1 with Mouse_Y at 5; both are plain floats with no limits
    /// enforced here.
    /// </summary>
    public float Mouse_Y { get; set; } = 5;
    //平滑保持的时间
    public float SomeTime { get; set; } = 2;

    /// <summary>
    /// This starts at 50 and, like the other properties here, can be set to any float, including
    /// zero or a negative value.
    /// </summary>
    public float MouseScrollWhellSpeed { get; set; } = 50;

    #endregion
    #region FrameData_TrackJson_UI_Status
    /// <summary>
    /// None of these display flags has an initializer, so each starts false until something sets
    /// it.
    /// </summary>
    public bool Is_DisPlay_Car { get; set; }
    public bool Is_DisPlay_TrackingBox { get; set; }
    public bool Is_DisPlay_Cloud { get; set; }
    public bool Is_PointCloudPopupSeting { get; set; }
    public bool Is_DisPlay_TrackingBox_type0 { get; set; }
    public bool Is_DisPlay_FreeSpaceSOD { get; set; }
    public bool Is_DisPlay_Car0 { get; set; }
    public bool Is_TransparencyCar { get; set; }
    public bool Is_DisPlay_JsonData { get; set; }
    public bool Is_Display_Cloud_fitter { get; set; }//Fitter Cloud
    public bool Is_Display_AccumuationPoint { get; set; }//Accuation Point Cloud
    public bool Is_Display_SingleFramePoint { get; set; }//Single Frame Point Cloud

    #endregion
    #region ViewDirection_TOP_RIGHT_LEFT
    /// <summary>
    /// ViewDistanceStatus and View3D_2D start at 0, and LockView and Is_Capture start at false.
    /// </summary>
    public int ViewDistanceStatus { get; set; }
    public int View3D_2D { get; set; }
    public bool LockView { get; set; }
    public bool Is_Capture { get; set; }

    #endregion
    #region Obstacles_TrackingBox_FreeSpace
    /// <summary>
    /// Unlike the region above, several flags here have explicit defaults: polygons and type tags
    /// start shown, while boxes and object IDs start hidden.
    /// </summary>
    public bool Is_obstacles_ShowBOX { get; set; } = false;//障碍物box
    public bool Is_obstacles_ShowPoly { get; set; } = true;//障碍物poly
    public bool Is_guardBar_Show_Box { get; set; } = false;//护栏box
    public bool Is_TrackingBox_Show_ObjID { get; set; } = false;//雷达跟踪框显示objid
    public bool Is_TrackingBox_Show_TypeTag { get; set; } = true;//雷达跟踪框显示类型标签
    public bool Is_TrackingBoxLidar_Show_ObjID { get; set; } = false;//激光雷达跟踪框显示objid
    /// <summary>
    /// This starts at 0, and the class defines no named values for it.
    /// </summary>
    public int SelectStatus { get; set; } = 0;//障碍物选择状态

    public bool Is_MeasureDistance { get; set; } = false;//是否测量距离
    public bool Is_freespaceObstaclePoly_objID { get; set; }//障碍物标注小标显示
    #endregion
    #region TrackBox Extended Assignment

    public bool Is_bandwidth_mode_1 { get; set; } = true;//制式脉宽_1

    public bool Is_bandwidth_mode_2 { get; set; } = true;//制式脉宽_2

    /// <summary>
    /// This is an int holding 100 by default, while pointcloud_Is_peak below stores the same
    /// default in a byte, whose range is 0 to 255.
    /// </summary>
    public int is_peak { get; set; } = 100;//谱峰

    public bool Is_ShowTrackTrajectory { get; set; } = true;//是否显示目标轨迹

    public bool Is_TrackTrajectory_yawrate { get; set; } = true;//设置航向角

    public bool Is_Display_NetWorkServerConnect { get; set; } = true;//设置是否在页面显示网络连接状态
    #endregion
    #region 目标轨迹绘制
    public bool Is_Display_DrawtrajectoryPath { get; set; }  //是否显示绘制的轨迹线段
    #endregion
    #region Radar Motion Data Control
    /// <summary>
    /// This has no initializer, so it is null until a selection is assigned.
    /// </summary>
    public TrackingBoxProperty _currentSelectOBJ { get; set; }//选中的障碍物信息
    #endregion
    #region Road Data Control
    public DataSpace.tos_parallel_road_t _laneLins { get; set; }
    public DataSpace.All_RoadData _all_RoadData { get; set; }
    public bool Is_Display_Laneline { get; set; }
    #endregion
    #region Label Data Mange
    public LabelConfig _labelConfig { get; set; }
    public LabelConfig _responseLabelConfig { get; set; }
    /// <summary>
    /// The list is created empty so callers can add items without a null check.
    /// </summary>
    public List<string> SetingLabel { get; set; } = new List<string>();//设置标注项
    public bool isSelectCarTypeitem { get; set; }//选择车辆注意项
    public bool isSelectWeatherTypeitem { get; set; } = false;//设置天气标注项
    public bool isignoreSelect { get; set; } = true;//是否忽略标注
    public bool isRemarkNULL { get; set; }
    #endregion
    #region 标注雷达控制指令

    public RadarSystemData _radarSystemData { get; set; }

    /// <summary>
    /// The dictionary starts empty, with string keys and string values.
    /// </summary>
    public Dictionary<string, string> _allradarActionerror { get; set; } = new Dictionary<string, string>();

    #endregion
    #region FillBack Function 回灌控制相关
    public bool isSelectRoadTypeitem { get; set; } = false;//路面类型类型

    public RadarPacketCount _radarPacketCount { get; set; }//当前解析包总数，正确数量

    public FillBackStartCommand fillBackStartCommand { get; set; }//回灌启动指令状态

    public AccuPointDataFrame _accuPointDataFrame { get; set; }//累计点云包
    #endregion
    #region 累计点云颜色
    /// <summary>
    /// Six device slots default to 0 through 5; as sbyte, each can hold -128 to 127.
    /// </summary>
    public sbyte pointcloud_sensorDevice_0 { get; set; }
    public sbyte pointcloud_sensorDevice_1 { get; set; } = 1;
    public sbyte pointcloud_sensorDevice_2 { get; set; } = 2;
    public sbyte pointcloud_sensorDevice_3 { get; set; } = 3;
    public sbyte pointcloud_sensorDevice_4 { get; set; } = 4;
    public sbyte pointcloud_sensorDevice_5 { get; set; } = 5;

    /// <summary>
    /// Each axis has a min/max pair defaulting to -1000 and 1000, plus a color-type flag that
    /// starts false.
    /// </summary>
    public float pointcloud_X_min { get; set; } = -1000;
    public float pointcloud_X_max { get; set; } = 1000;
    public bool isPointcloud_X_ColorType { get; set; }


    public float pointcloud_Y_min { get; set; } = -1000;
    public float pointcloud_Y_max { get; set; } = 1000;
    public bool isPointcloud_Y_ColorType { get; set; }

    public float pointcloud_Z_min { get; set; } = -1000;
    public float pointcloud_Z_max { get; set; } = 1000;
    public bool isPointcloud_Z_ColorType { get; set; }

    public float pointcloud_rng_m_min { get; set; } = -1000;
    /// <summary>
    /// This is the upper bound paired with pointcloud_rng_m_min; the two default to 1000 and -1000.
    /// </summary>
    public float pointcloud_rng_max { get; set; } = 1000;
    public float pointcloud_azi_deg_min { get; set; } = -1000;
    public float pointcloud_azi_deg_max { get; set; } = 1000;
    public float pointcloud_ele_deg_min { get; set; } = -1000;
    public float pointcloud_ele_deg_max { get; set; } = 1000;
    /// <summary>
    /// Three motion-status values default to 1, 2 and 3, stored as byte, so each allows 0 to 255.
    /// </summary>
    public byte pointcloud_motion_status_1 { get; set; } = 1;
    public byte pointcloud_motion_status_2 { get; set; } = 2;
    public byte pointcloud_motion_status_3 { get; set; } = 3;
    public bool isPointcloud_motion_status { get; set; }

    public float pointcloud_dpl_unambi_mps_min { get; set; } = -1000;
    public float pointcloud_dpl_unambi_mps_max { get; set; } = 1000;
    public float pointcloud_dpl_raw_mps_min { get; set; } = -1000;
    public float pointcloud_dpl_raw_mps_max { get; set; } = 1000;
    public byte pointcloud_bandwidth_mode_1 { get; set; } = 1;
    public byte pointcloud_bandwidth_mode_2 { get; set; } = 2;
    public bool isPointcloud_bandwidth_mode { get; set; }
    /// <summary>
    /// The SNR bounds default to -10000 and 10000, and the RCS bounds to -1000000 and 1000000,
    /// wider than the -1000 to 1000 used for the other ranges.
    /// </summary>
    public float pointcloud_SNR_dB_min { get; set; } = -10000;
    public float pointcloud_SNR_dB_max { get; set; } = 10000;
    public float pointcloud_RCS_dBsm_min { get; set; } = -1000000;
    public float pointcloud_RCS_dBsm_max { get; set; } = 1000000;
    public byte pointcloud_Is_peak { get; set; } = 100;
    /// <summary>
    /// This starts false, as do the other isPointcloud_ flags, which have no initializer.
    /// </summary>
    public bool isPointcloud_isPeak { get; set; } = false;
    /// <summary>
    /// Eight ghost slots default to 0 through 7, each within byte range.
    /// </summary>
    public byte Pointcloud_isGhost_0 { get; set; }
    public byte Pointcloud_isGhost_1 { get; set; } = 1;
    public byte Pointcloud_isGhost_2 { get; set; } = 2;
    public byte Pointcloud_isGhost_3 { get; set; } = 3;
    public byte Pointcloud_isGhost_4 { get; set; } = 4;
    public byte Pointcloud_isGhost_5 { get; set; } = 5;
    public byte Pointcloud_isGhost_6 { get; set; } = 6;
    public byte Pointcloud_isGhost_7 { get; set; } = 7;

    #endregion
    #region MyRegion pointColor
    /// <summary>
    /// This starts at -1 instead of the int default of 0.
    /// </summary>
    public int _pointColorType { get; set; } = -1;
    #endregion
    #region NaN
    /// <summary>
    /// This starts at 0 and only stores a count; this class never increments it.
    /// </summary>
    public int _NaNErrorCount { get; set; }
    public bool _MonitorPointCloudV4Count { get; set; } = false;
    #endregion
    #region Monit_Testing_Data

    public MonitItemAbnormal _monitItemAbnormal { get; set; }
    #endregion
    #region FrameDataTest
    /// <summary>
    /// The object is created at construction, so reads get an object before anything assigns one.
    /// </summary>
    public FrameDataTest _frameDataTest { get; set; } = new FrameDataTest();
    #endregion

    #region Add_Ghost_Display_Control
    /// <summary>
    /// Six ushort values each default to 100; ushort allows 0 to 65535.
    /// </summary>
    public ushort _Is_ShowghostPointCloud_0 { get; set; } = 100;
    public ushort _Is_ShowghostPointCloud_1 { get; set; } = 100;
    public ushort _Is_ShowghostPointCloud_2 { get; set; } = 100;
    public ushort _Is_ShowghostPointCloud_3 { get; set; } = 100;
    public ushort _Is_ShowghostPointCloud_4 { get; set; } = 100;
    public ushort _Is_ShowghostPointCloud_5 { get; set; } = 100;

    public MultipleGhostPointCloud _ghostPointCloud { get; set; }
    #endregion
    #region Display_FreeSpace_or_Obstacle_Data
    /// <summary>
    /// This defaults to 0.25 and accepts any float.
    /// </summary>
    public float _cellGridSize { get; set; } = 0.25f;//栅格大小
    /// <summary>
    /// Both grids are lists of point lists, created empty; the outer list must hold an inner list
    /// before points can be added to it.
    /// </summary>
    public List<List<Vector3Int>> _occupancyGridV3 { get; set; } = new List<List<Vector3Int>>();
    public List<List<Vector2Int>> _occupancyObstacleV3 { get; set; } = new List<List<Vector2Int>>();
    #endregion
    #region FillBack ProcessStatus
    public bool _isSwitch3DMode { get; set; } = true;
    #endregion
    #region Test PointCloud Color

    /// <summary>
    /// This is a value type, so reading an element from _queuePointTest returns a copy; changing a
    /// field requires writing the modified struct back by index.
    /// </summary>
    public struct PointTest
    {
        public int frameIndex;
        public int pixelPos;
        public int pointCount;
    }
    public List<PointTest> _queuePointTest { get; set; } = new List<PointTest>();
    #endregion

    #region RoadDetection
    public OcclusionFreeSpace _occlusionFreeSpace { get; set; }
    //输出区域面数据
    public UdpPkInfoInputStr_RegionData _udpPkInfo_RegionData { get; set; }
    //Udp命令状态，收到命令为1，未收到命令为0
    public byte _udpCommadStatus { get; set; }
    //总数据
    public ResponsePathFiles _responsePathFiles { get; set; }
    public RequestPathFiles _binPathFiles { get; set; }
    #endregion

    #region GetPhysicalMemory

    public system_data_t _system_Data_T { get; set; }

    #endregion

    #region  Control3DTrackBoxDrawStatus

    /// <summary>
    /// 设定true表示画3D
    /// </summary>
    public bool _is2DOr3DTrackBox { get; set; }

    #endregion

    #region  SwitchObstalceDrawStatus

    /// <summary>
    /// 设定true表示画3D
    /// </summary>
    public bool _is2DOr3DObstacle { get; set; }


    #endregion

    #region 仿真相关的数据集合类
    /// <summary>
    /// The four simulation objects are created along with the singleton, so they are never null
    /// unless something assigns null.
    /// </summary>
    public Simulation.Data.FrameData _frameData { get; set; } = new FrameData();
    public Simulation.Data.PointCloudV3Data _cloudV3Data { get; set; } = new PointCloudV3Data();
    public Simulation.Data.VehicleInfo _vehicleInfo { get; set; } = new VehicleInfo();
    public Simulation.Data.TrafficLightInfo _trafficLightInfo { get; set; } = new TrafficLightInfo();
    #endregion
}
