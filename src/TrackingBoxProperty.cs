/*
 * Turns one TrackingBox record into a box, a vehicle model, an ID or type label and, for some data
 * types, a predicted path. DrawTrackBox is the entry point: it hides everything, copies the
 * record's fields, converts its coordinates into Unity axes, picks the model, sets the label size,
 * decides what is visible, picks the box material, and then places and rotates the objects. The
 * state it sets (dataType, ClassificationType, moving_status, trackingBox1) is read by the colour,
 * visibility and transparency helpers in the same pass. Global switches come from
 * Singleton<ManageData>.instance and materials from ManagerTrackingBoxMat.Instance. Start or
 * OnEnable must run first so that TrackBoxMeshRender and the label-scale table exist.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataSpace;
using Newtonsoft.Json;
public class TrackingBoxProperty : MonoBehaviour
{
    public GameObject TrackBox;
    private MeshRenderer TrackBoxMeshRender;
    [Header("显示汽车模型")]
    public Transform CarPrefab;
    /// <summary>
    /// Copies of the box scale written on each draw: Length, Width and Height go to the box's local
    /// x, y and z scale.
    /// </summary>
    public float L, W, H;
    [Header("dataType")]
    public int dataType;//0:超长车辆；1:雷达框；2:视觉跟踪；3:雷视融合;
    [Header("ClassificationType")]
    public int ClassificationType;//0:未知； 1:汽车 ；2 拖车 ；3 摩托车 ；4 行人 ；5 障碍物；
    [Header("ObjectId")]
    public int ObjectId;//物体的标号
    public float yaw;
    public float angle;//角速度
    public Transform textParent;
    public TextMesh ID_text;
    /// <summary>
    /// Backing field for the property below; the setter calls SetTransparencyCar only when the
    /// value changes, before storing it.
    /// </summary>
    private bool is_TransparencyCar;
    public bool Is_TransparencyCar
    {   
        get { return is_TransparencyCar; }
        set
        {
            if (is_TransparencyCar != value)
            {
                // SetTransparencyCar reads the global ManageData flag rather than this field, so
                // it can run before the field is updated.
                SetTransparencyCar();
            }
            is_TransparencyCar = value;
        }
    }
    public Vector3 center = Vector3.zero;
    /// <summary>
    /// Offset that puts the vehicle model 1 unit below the box centre.
    /// </summary>
    private Vector3 tempCarcenter=new Vector3(0,-1,0);
    /// <summary>
    /// Label offset; its y is replaced by the box height on every draw, so the label sits at centre
    /// + (0, H, 0).
    /// </summary>
    private Vector3 temptextParentPostion=new Vector3(0,2,0);
    private Vector3 scale = Vector3.one;

    [Header("所有汽车模型")]
    public List<Transform> AllCarType = new List<Transform>();//存储不同类型汽车
    [Header("Car mesh render")]
    public MeshRenderer CarMR;//汽车MeshRender
    private Camera _camera;//相机
    [Header("Vehicle motion path")]
    public LineRenderer lineRenderer;//车辆运动轨迹
    private List<Vector3> trajectorPoints = new List<Vector3>(); //运动轨迹坐标
    public int moving_status; // 0：未知 1：运动 2：静止
    public TrackingBox trackingBox1;
    /// <summary>
    /// Empty until Start calls InitDictextScales, so a draw before Start leaves the label scale
    /// unchanged.
    /// </summary>
    private Dictionary<int, System.Action> DictextScales = new Dictionary<int, System.Action>(); //根据视角距离设置ID大小

    // Start is called before the first frame update
    void Start()
    {
        InitDictextScales();
        TrackBoxMeshRender = TrackBox.GetComponent<MeshRenderer>();
    }
    void OnEnable()
    {
        // Runs again on each enable so the renderer reference exists even when DrawTrackBox runs
        // before Start.
        TrackBoxMeshRender = TrackBox.GetComponent<MeshRenderer>();
    }
    /// <summary>
    /// 接收激光雷达数据，画TrackingBox
    /// </summary>
    /// <param name="trackingBox"></param>
    public void DrawTrackBox(TrackingBox trackingBox)
    {
        // These are stored before the activity check, so the colour helpers see the latest record
        // even when drawing stops early.
        trackingBox1 = trackingBox;
        moving_status = trackingBox.moving_status;
        // Hides the box, all models, the label and the path first, so an inactive object is left
        // with nothing shown.
        initHide3DMode();
        if (gameObject.activeInHierarchy == false)
            return;
        dataType = trackingBox.dataType;
        ClassificationType = trackingBox.ClassificationType;
        ObjectId = trackingBox.ObjectId;

        // Source-to-Unity axes: x is negated, source Z becomes Unity y, and source Y is negated
        // into Unity z; for example, centre (3, 5, 1) becomes (-3, 1, -5).
        center.x = -1.0f * trackingBox.CenterX;
        center.y = 1.0f * trackingBox.CenterZ;
        center.z = -1.0f * trackingBox.CenterY;

        scale.x = trackingBox.Length;
        L = scale.x;
        scale.y = trackingBox.Width;
        W = scale.y;
        scale.z = trackingBox.Height;
        H = scale.z;
        // Raises the label by the box height, for example 1.6 units for a 1.6-unit-high box.
        temptextParentPostion.y=H;
        
        //切换车辆类型
        SwitchTypeCar(ClassificationType);
        
        //根据视角距离设置ID大小
        SetID_textScale(Singleton<ManageData>.instance.ViewDistanceStatus);
        //是否正常显示框体
        IsShowTrackBox(trackingBox);
        //改变框体颜色
        SwitchColor();

        // Uses the model that SwitchTypeCar has just assigned to CarPrefab.
        CarPrefab.localPosition = center + tempCarcenter;
        TrackBox.transform.localScale = scale;
        TrackBox.transform.localPosition = center;
        textParent.transform.localPosition = center + temptextParentPostion;
        // Rotation is applied last, after position and scale.
        Setyaw(trackingBox);
    }

    /// <summary>
    /// 物体渲染分类
    /// </summary>
    void SwitchColor()
    {
        // Data types 0 to 7 each have a material method; any other value falls back to the type 1
        // material.
        switch (dataType)
        {
            case 0:
                OnChangeDataType_0_Color();
                break;
            case 1:
                OnChangeDataType_1_Color();
                break;
            case 2:
                OnChangeDataType_2_Color();
                break;
            case 3:
                OnChangeDataType_3_Color();
                break;
            case 4:
                OnChangeDataType_4_Color();
                break;
            case 5:
                OnChangeDataType_5_Color();
                break;
            case 6:
                OnChangeDataType_6_Color();
                break;
            case 7:
                OnChangeDataType_7_Color();
                break;
            default:
                OnChangeDataType_1_Color();
                break;
        }
    }
    /// <summary>
    /// ID和类型显示 0
    /// </summary>
    void OnChangeDataType_0_Color()
    {
        // Static objects (moving_status 2) get the obstacle material and no type letter; all other
        // states get the moving material plus the type letter.
        if (moving_status == 2)//移动状态:1：运动 2：静止
        {
            TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.obstaclesObj_mat3;
        }
        else
        {
            TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.ClassificationType_1;
            ShowTrackBoxTypeInfo(ClassificationType);
        }
        // Runs after ShowTrackBoxTypeInfo, so with IDs on and type tags off, the ID replaces the
        // text it cleared.
        if (Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == false)
        {
            ID_text.text = ObjectId + "";
        }
    }

    /// <summary>
    /// ID显示 1
    /// </summary>
    void OnChangeDataType_1_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.ClassificationType_lidertype1;
        // Lidar boxes show only the ID, controlled by their own lidar flag; no type letter is set.
        if (Singleton<ManageData>.instance.Is_TrackingBoxLidar_Show_ObjID == true)
        {
            ID_text.text = ObjectId + "";
        }
    }
    /// <summary>
    /// ID和类型显示 2
    /// </summary>
    void OnChangeDataType_2_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_2;
        ShowTrackBoxTypeInfo(ClassificationType);
    }
    /// <summary>
    /// 3
    /// </summary>
    void OnChangeDataType_3_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_3;
    }

    /// <summary>
    /// ID和类型显示 point cloud 4
    /// </summary>
    void OnChangeDataType_4_Color()
    {
        // ghost_type values not listed here (7 to 10, or above 14) leave the material from the
        // previous draw in place.
        switch (trackingBox1.ghost_type)
        {
            case 0://真实物体
                TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.ClassificationType_dataType2_0;//色块密度高
                break;
            case 1://1 ghost前向遍历 2 ghost反向遍历
            case 2:
                TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.ghost4_12_mat;//黄色
                break;
            case 3://远景目标
            case 4://行人
            case 5://默认
            case 6://纯雷达
                TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_4;//白色
                break;
            case 11://融合后选择
            case 12:
            case 13://遮挡
            case 14://截断
                TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_3;//绿色
                break;
        }
        ShowTrackBoxTypeInfo(ClassificationType);
        // Same rule as type 0: the ID is written only when IDs are on and type tags are off, and
        // it overwrites the letter step above.
        if (Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == false)
        {
            ID_text.text = ObjectId + "";
        }
    }
    /// <summary>
    /// 5
    /// </summary>
    void OnChangeDataType_5_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_5;
    }
    /// <summary>
    /// 6
    /// </summary>
    void OnChangeDataType_6_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_6;
    }
    /// <summary>
    /// 7
    /// </summary>
    void OnChangeDataType_7_Color()
    {
        TrackBoxMeshRender.material = ManagerTrackingBoxMat.Instance.datatype_7;
    }
    /// <summary>
    /// ID数据字符转换
    /// </summary>
    /// <param name="ClassificationType"></param>
    void ShowTrackBoxTypeInfo(int ClassificationType)
    {
        // The letter is written only when type tags are on and IDs are off; otherwise the text is
        // cleared. Types 0 and 5 both show "U". Other values leave the text as it is.
        switch (ClassificationType)
        {
            case 0:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "U" : "";
                break;
            case 1:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "C" : "";
                break;
            case 2:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "T" : "";
                break;
            case 3:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "B" : "";
                break;
            case 4:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "P" : "";
                break;
            case 5:
                ID_text.text = (Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag == true && Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID == false) ? "U" : "";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 切换车辆模型
    /// </summary>
    /// <param name="ClassificationType"></param>
    void SwitchTypeCar(float ClassificationType)
    {
        int num;
        // The value comes in as a float, so it is formatted and parsed back, for example 3f gives
        // "3" and then 3. A failed parse leaves num at 0, which selects AllCarType[0].
        int.TryParse(ClassificationType.ToString(),out num);
        // Setting the property re-applies model materials only when the global transparency flag
        // differs from the stored one.
        Is_TransparencyCar = Singleton<ManageData>.instance.Is_TransparencyCar;
        switch (num)
        {
            case 0:
                CarPrefab = AllCarType[0];
                break;
            case 1:
                CarPrefab = AllCarType[1];
                break;
            case 2:
                CarPrefab = AllCarType[2];
                break;
            case 3:
                CarPrefab = AllCarType[3];
                break;
            case 4:
                CarPrefab = AllCarType[4];
                break;
            case 5:
                // Type 5 reuses the model at index 0.
                CarPrefab = AllCarType[0];
                break;
            default:
                // Unknown types keep the previous CarPrefab and only turn on model 0;
                // IsShowTrackBox later sets CarPrefab's own active state.
                AllCarType[0].gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 隐藏3D展台中的对象
    /// </summary>
    public void initHide3DMode()
    {
        // CarPrefab still refers to the model chosen on the previous draw, so that model is hidden
        // along with the rest.
        CarPrefab.gameObject.SetActive(false);
        int alllist = AllCarType.Count;
        TrackBox.gameObject.SetActive(false);
        // Setting positionCount to 0 removes the previous path.
        lineRenderer.positionCount = 0;
        ID_text.text = "";
        for (int i = 0; i < alllist; i++)
        {
            AllCarType[i].gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// 半透明车体
    /// </summary>
    private void SetTransparencyCar()
    {
        // Indexes 0 to 4 are addressed directly, so AllCarType needs at least five entries.
        int alllist = AllCarType.Count;
        for (int i = 0; i < alllist; i++)
        {
            if (Singleton<ManageData>.instance.Is_TransparencyCar)
            {
                AllCarType[i].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarCommonTransparency;
            }
            else
            {
                // For data type 1 the CarMaterial set is used, and for types 0, 2 and 4 the
                // CarMatrader set; other types keep whatever materials the models already have.
                if (dataType == 1)
                {
                    AllCarType[0].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMaterial_3;
                    AllCarType[1].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMaterial_1;
                    AllCarType[2].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMaterial_2;
                    AllCarType[3].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMaterial_3;
                    AllCarType[4].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMaterial_3;
                }
                else if (dataType == 0 || dataType == 2 || dataType == 4)
                {
                    AllCarType[0].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMatrader_3;
                    AllCarType[1].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMatrader_1;
                    AllCarType[2].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMatrader_2;
                    AllCarType[3].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMatrader_3;
                    AllCarType[4].gameObject.GetComponent<MeshRenderer>().material = ManagerTrackingBoxMat.Instance.CarMatrader_3;
                }
            }
        }
    }
    /// <summary>
    /// 车辆方向
    /// </summary>
    /// <param name="trackingBox"></param>
    private void Setyaw(TrackingBox trackingBox)
    {
        yaw = trackingBox.Yaw;
        // Yaw is in radians and is converted to degrees and negated. The box gets a fixed -90° X
        // tilt, and the model gets +90° on Y; for example, yaw π/2 gives box Y -90° and model Y
        // 0°.
        TrackBox.transform.localEulerAngles = new Vector3(-90.0f, -yaw * 180 / Mathf.PI, 0);
        CarPrefab.localEulerAngles = new Vector3(0, -yaw * 180 / Mathf.PI + 90.0f, 0);
    }
    /// <summary>
    /// Tracking Box显示状态，根据不同的data_type
    /// </summary>
    /// <param name="trackingBox"></param>
    private void IsShowTrackBox(TrackingBox trackingBox)
    {
        bool is_car=false;
        bool is_trackBox=false;
        bool is_id=false;
        bool is_linerender=false;

        // Switches on the record's dataType, which is the same value DrawTrackBox has already
        // copied into the dataType field.
        switch (trackingBox.dataType)
        {
            case 0://高清大画面激光目标框，6米车
            case 4://点云目标框
                is_car = Singleton<ManageData>.instance.Is_DisPlay_Car0;
                // Moving objects need the type0 box flag, and static ones need the FreeSpaceSOD
                // flag. initHide3DMode has just turned TrackBox off, so the activeInHierarchy term
                // is true when reached from DrawTrackBox.
                is_trackBox = (Singleton<ManageData>.instance.Is_DisPlay_TrackingBox_type0 && moving_status != 2 )|| (Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD && moving_status == 2 && !TrackBox.activeInHierarchy);
                is_id = is_trackBox;
                // A path is drawn only for a visible box with the trajectory flag on; in every
                // other case the line is cleared.
                is_linerender = is_id && Singleton<ManageData>.instance.Is_ShowTrackTrajectory;
                if (is_linerender)
                {
                    SimulateMotionPath(trackingBox);
                }
                else
                {
                    lineRenderer.positionCount = 0;
                }
                break;
            case 1://激光检测目标框
                is_car = Singleton<ManageData>.instance.Is_DisPlay_Car;
                is_trackBox = Singleton<ManageData>.instance.Is_DisPlay_TrackingBox && !TrackBox.activeInHierarchy;
                is_id = is_trackBox;
                break;
            case 2://视频原生检测目标框
            case 3://视频除畸变检测目标框
            case 5://视频去畸变检测目标框
                is_car = false;
                // Video boxes show the box only: no model and no ID.
                is_trackBox = (!TrackBox.activeInHierarchy);
                is_id = false;
                break;
            default:
                is_car = false;
                is_trackBox = (!TrackBox.activeInHierarchy);
                is_id = false;
                break;
        }
        // All four active states are set together here, overriding the hiding done in
        // initHide3DMode.
        CarPrefab.gameObject.SetActive(is_car);
        TrackBox.SetActive(is_trackBox);
        ID_text.gameObject.SetActive(is_id);
        lineRenderer.gameObject.SetActive(is_linerender);
    }
    /// <summary>
    /// 根据不同视角(10、50、100、200、300、400)调整ID大小
    /// </summary>
    /// <param name="viewstatus"></param>
    private void SetID_textScale(int viewstatus)
    {
        // Keys not in the table (for example 10) change nothing, so the label keeps its previous
        // rotation and scale.
        if (DictextScales.TryGetValue(viewstatus, out Action action))
        {
            action();
        }
    }
    void InitDictextScales()
    {
        // The main camera is read once, here; Camera.main is null when no camera has the
        // MainCamera tag, and key 2 checks for that.
        _camera = Camera.main;
        DictextScales = new Dictionary<int, Action>{
            { 0, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                    }
            },
            { 1, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                    }
            },
            { 2, () => {
                    if (_camera != null)
                    {
                        // Key 2 turns the label to face along the camera's view direction; the
                        // other keys use a fixed rotation of (90, 270, 0).
                        textParent.rotation = Quaternion.LookRotation(_camera.transform.forward);
                    }
                    ID_text.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                    }
            },
            { 50, () => {
                    textParent   .transform.localEulerAngles = new Vector3(90, 270, 0);
                    // Scale grows with view distance: 1.5 for keys 0 to 2, then 3, 4, 6, 8 and 10
                    // for 50 to 400.
                    ID_text.transform.localScale = new Vector3(3f,3f,3f);
                }
            },
            { 100, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(4f,4f,4f);
                }
            },
            { 200, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(6f,6f,6f);
                }
            },
            { 300, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(8f,8f,8f);
                }
            },
            { 400, () => {
                    textParent.transform.localEulerAngles = new Vector3(90, 270, 0);
                    ID_text.transform.localScale = new Vector3(10f,10f,10f);
                }
            },
        };
    }
    /// <summary>
    /// 显示物体运动预测轨迹；其中包含当前物体的坐标，共7个坐标点（预测6个）
    /// </summary>
    /// <param name="tbox"></param>
    void SimulateMotionPath(TrackingBox tbox)
    {
        trajectorPoints.Clear();
        // The first point is the box centre, converted with the same axis swap as in DrawTrackBox.
        trajectorPoints.Add(new Vector3(-1.0f*tbox.CenterX,tbox.CenterZ,-1.0f*tbox.CenterY));
        for (int i = 0; i < 6; i++)
        {
            // Needs at least six trajectory entries. Each point keeps the centre's height
            // (CenterZ), so the path lies flat at box height.
            trajectorPoints.Add(new Vector3(-1.0f*tbox.trajectoryPoint[i].X,tbox.CenterZ,-1.0f*tbox.trajectoryPoint[i].Y));
        }
        // Seven points in total: the current centre followed by six predicted positions.
        lineRenderer.positionCount = trajectorPoints.Count;
        lineRenderer.SetPositions(trajectorPoints.ToArray());
    }
}
