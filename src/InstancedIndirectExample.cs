/*
 * Draws one frame of points with GPU instancing. A background thread takes the current frame from
 * the ManageData singleton, tests each point against the popup filter settings, and fills the
 * positions and colors arrays. A coroutine on the main thread uploads those arrays to compute
 * buffers and issues an indirect instanced draw. UpdateBuffers sizes every buffer and array to
 * instanceCount, and Update reruns it whenever instanceCount changes, including when the worker
 * thread raises it for a larger frame. The color lookup tables are built in Awake, before Start
 * launches the thread that reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using System.Threading;
using DataSpace;
using Seting.pointcloud;
using System.Text;
public class InstancedIndirectExample : MonoBehaviour
{
    #region 参数
    #region 点云缓存数量
    [Header("point cloud caches")]
    public int instanceCount = 2048;
    /// <summary>
    /// Starts at -1 so it differs from any instanceCount until UpdateBuffers records the size it
    /// actually built.
    /// </summary>
    int cachedInstanceCount = -1;
    /// <summary>
    /// Indirect draw arguments: index count per instance, instance count, start index, base vertex
    /// and start instance. Only the first two are written; the rest stay 0.
    /// </summary>
    uint[] args = new uint[5];
    #endregion
    #region mesh  
    public Mesh instanceMesh; //预制点云网格
    public Material instanceMaterial;//点云材质
    #endregion
    #region 点云数量通知
    /// <summary>
    /// Set by the worker thread when a frame outgrows the buffers. While it is true, the worker
    /// skips filling the arrays until UpdateBuffers, run from Update, rebuilds them and clears the
    /// flag.
    /// </summary>
    bool isUpdate = false;
    #endregion
    #region Gpu数据 
    ComputeBuffer positionBuffer;
    ComputeBuffer argsBuffer;
    ComputeBuffer colorBuffer;
    uint numIndices;
    /// <summary>
    /// xyz is the drawn position and w is the point size; a zero vector with w = 0 is how a slot is
    /// hidden.
    /// </summary>
    Vector4[] positions; //坐标数据
    Vector4[] colors; //颜色数据
    public List<Vector4> AllColors = new List<Vector4>(); //保留多彩渐变色
    [Header("色值")]
    public List<Color> allcolors = new List<Color>();
    #endregion
    public Thread WorkerthreadC; //点云提取线程

    int pointlen = 0; //单帧点云数量
    /// <summary>
    /// High-water mark of the points written so far. It never decreases, and Hidepoints clears from
    /// a given index up to it.
    /// </summary>
    int temppointlen = 0; //单帧最大点云数量
    /// <summary>
    /// Only the reference is taken under the ManageData lock; the points are read after the lock is
    /// released.
    /// </summary>
    DataFrame dataFrame; //单帧数据
    #region 色卡
    [Header("色卡")]
    public Gradient coloring_D;
    [SerializeField]
    [Header("xyz-轴向色卡")]
    public Gradient coloring_XYZ;
    [Header("ispeak色卡")]
    public Gradient color_ispeak;
    Color c;
    Vector4 colorvector4;
    #endregion
    //用来保存从sensorID+type组合成该类型sensorColor映射关系的字典
    Dictionary<string, Vector4> colorDic = new Dictionary<string, Vector4>();
    /// <summary>
    /// Keys run from -1 to 13, and ManageData._pointColorType picks which function colors every
    /// point.
    /// </summary>
    Dictionary<int, Func<PointCloudV4, Vector4>> colorsType = new Dictionary<int, Func<PointCloudV4, Vector4>>();  //key为点云体数色卡模式


    #region  点云显示条件
    [Header("设置显示条件")]
    private bool isxyz;
    [Header("设置显示条件")]
    private bool isotherAttribute;
    [Header("设置显示条件")]
    private bool ispeak;
    [Header("设置显示条件")]
    private bool ismotionstatus;
    [Header("设置显示条件")]
    private bool isbandwidthMode;
    [Header("设置显示条件")]
    private bool issensorID;
    [Header("设置显示条件")]
    private bool isghost;
    [Header("设置显示条件")]
    private bool isdpl;
    #endregion




    /// <summary>
    /// Indices of the points that passed every popup filter in the current pass. It is filled only
    /// when the popup settings are active, and its count is reported to ManageData.
    /// </summary>
    List<int> shownPointIndices = new List<int>();





    #endregion


    #region 功能函数
    void Awake()
    {
        initColor();  //单点云颜色初始化
        InitSensorColor(); //点云按照Sensor+类型上色
        InitColorType();  //点云按照属性上色
    }
    // 初始化色卡色值
    void initColor()
    {

        // Samples the gradient at 0, 0.05, …, 0.95, so the value at 1.0 is never stored.
        for (int i = 0; i < 20; i++)
        {
            allcolors[i] = coloring_D.Evaluate(i / 20.0f);
        }
    }
    void Start()
    {
        // Five 4-byte uints. It is created before UpdateBuffers because that method writes the
        // arguments into it.
        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        // The coroutine and the thread start only after UpdateBuffers, because both use positions,
        // colors and the buffers.
        StartCoroutine(DrawPointClouds());
        WorkerthreadC = new Thread(GetPointsData);
        WorkerthreadC.Start();
        Debug.Log("开启单帧点云显示");
    }
    void Update()
    {
        // The worker thread only changes instanceCount; the buffers are rebuilt here on the main
        // thread.
        if (cachedInstanceCount != instanceCount)
            UpdateBuffers();

    }

    IEnumerator DrawPointClouds()
    {
        dataFrame = new DataFrame { };
        yield return new WaitForSeconds(1);
        while (true)
        {
            // Waits three quarters of the last frame time. For example, at 60 fps this is about
            // 12.5 ms, which keeps the draw being reissued about once per frame.
            yield return new WaitForSeconds(Time.deltaTime * 0.75f);

            if (ManageData.instance.Is_Display_SingleFramePoint)
            {
                //设置数据传入 gpu

                positionBuffer.SetData(positions);
                // Uploads the whole arrays, hidden slots included, without taking a lock against
                // the worker thread.
                colorBuffer.SetData(colors);

                //设置材质
                instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                // The buffers are rebound on every tick. The draw uses a 1000-unit cube around the
                // origin as its culling bounds.
                instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                //绘制
                Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000.0f, 1000.0f, 1000.0f)), argsBuffer);
            }
        }
    }




    /// <summary>
    /// Endless polling loop run on WorkerthreadC. Each pass either fills positions and colors for
    /// the current frame or hides points, depending on the ManageData display flags.
    /// </summary>
    void GetPointsData()

    {
        while (true)
        {
            // With the 20 ms sleep, the loop runs at most about 50 passes per second.
            Thread.Sleep(20);
            shownPointIndices.Clear();
            if (ManageData.instance.Is_Display_SingleFramePoint)
            {
                lock (ManageData.instance._lookObject)
                {
                    dataFrame = ManageData.instance._responseFramesData.dataFrame;
                }
                pointlen = dataFrame.pointcloudlength;
                // Grows the capacity with 200 slots of headroom. For example, with 2048 slots and
                // a 3000-point frame, instanceCount becomes 3200 and this pass writes nothing
                // more.
                if (!isUpdate && pointlen > instanceCount) //实时更新最大粒子数量
                {
                    isUpdate = true;
                    instanceCount = pointlen + 200;
                }
                if (!isUpdate)
                {

                    // A larger frame raises the high-water mark. Otherwise the slots from pointlen
                    // up to the mark are cleared; for example, with a mark of 500 and 300 points
                    // now, slots 300 to 499 are zeroed.
                    if (temppointlen < pointlen)
                    {
                        temppointlen = pointlen;
                    }
                    else
                    {

                        Hidepoints(pointlen);
                    }
                }
                if (!isUpdate)
                {
                    if (pointlen > 0) //有目标数据
                    {

                        for (int i = 0; i < pointlen; i++)
                        {
                            // Overwritten on every iteration, so after the loop it holds the value
                            // for the last point only.
                            ManageData.instance._MonitorPointCloudV4Count = dataFrame.pointClouds[i].SNR_db_isNULL();
                            if (ManageData.instance.Is_DisPlay_Cloud)
                            {
                                if (ManageData.instance.Is_PointCloudPopupSeting)
                                {

                                    // Each ShowldDisplay call checks one group of settings (xyz
                                    // box; range, angles, SNR and RCS; Doppler; peak; ghost flags;
                                    // motion status; bandwidth mode; sensor device).
                                    isxyz = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_X_min, ManageData.instance.pointcloud_X_max, ManageData.instance.pointcloud_Y_min, ManageData.instance.pointcloud_Y_max, ManageData.instance.pointcloud_Z_min, ManageData.instance.pointcloud_Z_max);
                                    isotherAttribute = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_rng_m_min, ManageData.instance.pointcloud_rng_max, ManageData.instance.pointcloud_azi_deg_min, ManageData.instance.pointcloud_azi_deg_max, ManageData.instance.pointcloud_ele_deg_min, ManageData.instance.pointcloud_ele_deg_max, ManageData.instance.pointcloud_SNR_dB_min, ManageData.instance.pointcloud_SNR_dB_max, ManageData.instance.pointcloud_RCS_dBsm_min, ManageData.instance.pointcloud_RCS_dBsm_max);
                                    isdpl = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_dpl_raw_mps_min, ManageData.instance.pointcloud_dpl_raw_mps_max, ManageData.instance.pointcloud_dpl_unambi_mps_min, ManageData.instance.pointcloud_dpl_unambi_mps_max);
                                    ispeak = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_Is_peak);
                                    isghost = SetingPointCloudV4.ShowldDisplay(ManageData.instance.Pointcloud_isGhost_0, ManageData.instance.Pointcloud_isGhost_1, ManageData.instance.Pointcloud_isGhost_2, ManageData.instance.Pointcloud_isGhost_3, ManageData.instance.Pointcloud_isGhost_4, ManageData.instance.Pointcloud_isGhost_5, ManageData.instance.Pointcloud_isGhost_6, ManageData.instance.Pointcloud_isGhost_7, dataFrame.pointClouds[i]);
                                    ismotionstatus = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_motion_status_1, ManageData.instance.pointcloud_motion_status_2, ManageData.instance.pointcloud_motion_status_3);
                                    isbandwidthMode = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_bandwidth_mode_1, ManageData.instance.pointcloud_bandwidth_mode_2);
                                    issensorID = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], ManageData.instance.pointcloud_sensorDevice_0, ManageData.instance.pointcloud_sensorDevice_1, ManageData.instance.pointcloud_sensorDevice_2, ManageData.instance.pointcloud_sensorDevice_3, ManageData.instance.pointcloud_sensorDevice_4, ManageData.instance.pointcloud_sensorDevice_5);
                                    // A point is drawn only when all eight checks pass; a point
                                    // failing any one of them is zeroed.
                                    if (isxyz && isotherAttribute && ispeak && ismotionstatus && isbandwidthMode && issensorID && isghost && isdpl)

                                    {

                                        // Axis remap: drawn x = -X, y = Z, z = -Y, so the point
                                        // (1, 2, 3) is drawn at (-1, 3, -2). w takes the current
                                        // PointCloudSize.
                                        positions[i] = new Vector4(-1 * dataFrame.pointClouds[i].X, 1 * dataFrame.pointClouds[i].Z, -1 * dataFrame.pointClouds[i].Y, ManageData.instance.PointCloudSize);
                                        shownPointIndices.Add(i);
                                    }
                                    else
                                    {
                                        positions[i] = new Vector4(0, 0, 0, 0);
                                    }
                                }
                                else
                                {
                                    // Without the popup settings, every point in the frame is
                                    // drawn and shownPointIndices stays empty.
                                    positions[i] = new Vector4(-1 * dataFrame.pointClouds[i].X, 1 * dataFrame.pointClouds[i].Z, -1 * dataFrame.pointClouds[i].Y, ManageData.instance.PointCloudSize);//根据不同SDK对坐标系进行修改
                                }
                            }
                            else
                            {
                                // When cloud display is off, the slot is zeroed, but its color is
                                // still computed below.
                                positions[i] = new Vector4(0, 0, 0, 0);
                            }
                            // The color is computed for every point whether or not it is shown. A
                            // _pointColorType outside -1 to 13 makes the dictionary lookup throw.
                            colors[i] = colorsType[ManageData.instance._pointColorType](dataFrame.pointClouds[i]);
                        }
                        ManageData.instance._pointCloudConfigurationCount = shownPointIndices.Count;
                    }
                    else  //无目标数据
                    {
                        // An empty frame hides every slot up to the high-water mark.
                        Hidepoints(0);
                    }
                }
            }
            else
            {
                Hidepoints(0);
            }
        }
    }
    /// <summary>
    /// Releases any existing position and color buffers and creates new ones of instanceCount
    /// float4 elements (16 bytes each). It replaces the CPU arrays with zeroed ones, so every slot
    /// is hidden until the next fill. It rebinds the buffers to the material, rewrites the draw
    /// arguments and clears isUpdate so the worker resumes.
    /// </summary>
    void UpdateBuffers()
    {
        // Clamped to 1 so buffer creation always gets a positive count.
        if (instanceCount < 1)
        {
            instanceCount = 1;
        }

        if (positionBuffer != null)
        {
            positionBuffer.Release();
        }
        if (colorBuffer != null)
        {
            colorBuffer.Release();
        }
        positionBuffer = new ComputeBuffer(instanceCount, 16);
        colorBuffer = new ComputeBuffer(instanceCount, 16);
        positions = new Vector4[instanceCount];
        colors = new Vector4[instanceCount];

        positionBuffer.SetData(new Vector4[instanceCount]);
        colorBuffer.SetData(new Vector4[instanceCount]);
        instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
        instanceMaterial.SetBuffer("colorBuffer", colorBuffer);

        // Uses the index count of submesh 0; with no mesh assigned it is 0.
        numIndices = (instanceMesh != null) ? instanceMesh.GetIndexCount(0) : 0;
        args[0] = numIndices;
        // The instance count is the full capacity; unused slots are drawn with zero size.
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);

        cachedInstanceCount = instanceCount;
        isUpdate = false;
    }
    /// <summary>
    /// Releases the GPU buffers. The worker thread is stopped separately in OnDestroy and
    /// OnApplicationQuit.
    /// </summary>
    void OnDisable()
    {
        if (positionBuffer != null)
            positionBuffer.Release();
        positionBuffer = null;

        if (colorBuffer != null)
            colorBuffer.Release();
        colorBuffer = null;

        if (argsBuffer != null)
            argsBuffer.Release();
        argsBuffer = null;
    }


    /// <summary>
    /// 隐藏index之后的点
    /// </summary>
    void Hidepoints(int index)
    {
        try
        {
            // Zeroes the slots from index to temppointlen - 1 and gives them a fixed color with
            // zero alpha. Any exception, for example when the arrays were just replaced with
            // shorter ones, is swallowed.
            for (int i = index; i < temppointlen; i++)
            {
                positions[i] = new Vector4(0, 0, 0, 0);
                colors[i] = new Vector4(0.08235294f, 0.105882354f, 0.1882353f, 0);
            }
        }
        catch (Exception)
        {


        }


    }


    //外部接口调用 重置单点渲染大小
    public void SetPointCloudSize(float size)
    {
        // Only stores the size; the worker writes it into w of visible positions on its next pass.
        ManageData.instance.PointCloudSize = size;
    }
    /// <summary>
    /// 点云图线程关闭
    /// </summary>

    private void OnApplicationQuit()
    {
        CloseThread_singlePoint();
    }
    void OnDestroy()
    {
        CloseThread_singlePoint();
    }
    public void CloseThread_singlePoint()
    {
        if (WorkerthreadC != null)
        {
            // Abort ends the endless loop; the thread is not joined afterwards.
            WorkerthreadC.Abort();
        }

    }
    #endregion




    #region 色彩模块

    /// <summary>
    /// Height coloring on coloring_D: Z ≤ 0.15 uses the gradient start, otherwise Z / 20. For
    /// example, Z = 5 samples at 0.25.
    /// </summary>
    Vector4 SetcolorZ(PointCloudV4 pointCloudV4)
    {
        if (pointCloudV4.Z <= 0.15f)
        {
            c = coloring_D.Evaluate(0);
            colorvector4 = c;
        }
        else
        {
            c = coloring_D.Evaluate(pointCloudV4.Z / 20.0f);
            colorvector4 = c;
        }

        return colorvector4;


    }
    /// <summary>
    /// Builds the sensorID + type key. A missing key leaves TryGetValue's default, a zero vector
    /// (black, alpha 0).
    /// </summary>
    Vector4 SensorTypeColor(PointCloudV4 pointCloudV4)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(string.Format("{0}", pointCloudV4.sensorID));
        builder.Append(string.Format("{0}", pointCloudV4.type));
        colorDic.TryGetValue(builder.ToString(), out var color);
        return color;
    }



    /// <summary>
    /// Twelve entries for sensor IDs 0 to 5 with types 1 and 2. Channels are written as byte values
    /// divided by 255.
    /// </summary>
    void InitSensorColor()
    {
        colorDic = new Dictionary<string, Vector4>()
        {
            {"01",new Vector4(0f, 198/255f, 22/255f,1) },
            {"02",new Vector4(255/255f,0,234/255f,1) },
            {"11",new Vector4(38/255f, 125/255f, 1, 1) },
            {"12",new Vector4(1,125/255f,11/255f,1) },
            {"21",new Vector4(83f/255f,197f/255f,1,1) },
            {"22",new Vector4(1,252/255f, 0,1) },
            {"31",new Vector4(110/255f,38/255f,255f,1) },
            {"32",new Vector4(1,29/255f,11/255f,1) },
            {"41",new Vector4(150/255f,166/255f,160/255f,1) },
            {"42",new Vector4(24/255f,0,173/255f,1) },
            {"51",new Vector4(0,1,247/255f,1) },
            {"52",new Vector4(115/255f,35/255f,81/255f,1) },
        };
    }
    /// <summary>
    /// Mode 2 (height) uses SetcolorZ on coloring_D. The lambda parameter names do not matter; each
    /// receives the whole point.
    /// </summary>
    void InitColorType()
    {
        colorsType = new Dictionary<int, Func<PointCloudV4, Vector4>>()
        {
            {
                -1,sensorID => SensorTypeColor(sensorID)

            },
            {
                0,x=>SpaceColor_X(x)
            },
            {
                1,y=>SpaceColor_Y(y)

            },
            {
                2,z=>SetcolorZ(z)
            },
            {
                3,rng_m=>SpaceColor_rng_m(rng_m)
            },
            {
                4,azi_deg=>SpaceColor_azi_deg(azi_deg)
            },
            {
                5,ele_deg=>SpaceColor_ele_deg(ele_deg)
            },
            {
                6,motion_status=>SpaceColor_motion_status(motion_status)
            },
             {
                 7,dpl_unambi_mps=>SpaceColor_dpl_unambi_mps(dpl_unambi_mps)
            },

               {
                8,bandwidth_mode=>SpaceColor_bandwidth_mode(bandwidth_mode)
            },
               {
                9,SNR_db=>SpaceColor_SNR_dB(SNR_db)
            },
                {
                10,RCS_db=>SpaceColor_RCS_dB(RCS_db)
            },
                {
                11,isPeak=>SpaceColor_isPeak(isPeak)
            },
                {
                12,isGhost=>SpaceColor_IsGhost(isGhost)
            },

               {
                13,dpl_raw_mps=>SpaceColor_dpl_raw_mps(dpl_raw_mps)
            },
        };
    }

    /// <summary>
    /// Each SpaceColor_ gradient mapping divides the absolute value of one field by a fixed span (X
    /// 400, Y 100, Z 50, range 400, azimuth 90, elevation 15, Doppler 120, SNR 60, RCS 50). For
    /// example, X = -100 samples coloring_XYZ at 0.25.
    /// </summary>
    Vector4 SpaceColor_X(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.X) / 400);
        return c;
    }

    Vector4 SpaceColor_Y(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Y) / 100);

        return c;
    }
    Vector4 SpaceColor_Z(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Z) / 50);

        return c;
    }
    Vector4 SpaceColor_rng_m(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.rng_m) / 400);

        return c;
    }
    Vector4 SpaceColor_azi_deg(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.azi_deg) / 90);

        return c;
    }
    Vector4 SpaceColor_ele_deg(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.ele_deg) / 15);

        return c;
    }

    /// <summary>
    /// Values other than 1, 2 and 3 match no case and return c unchanged, which is the shared field
    /// holding the previous point's color.
    /// </summary>
    Vector4 SpaceColor_motion_status(PointCloudV4 pointCloud)
    {

        switch (pointCloud.motion_status)
        {
            case 1:
                {
                    c = Color.red;
                    break;
                }

            case 2:
                {
                    c = Color.green;
                    break;
                }

            case 3:
                {
                    c = Color.blue;
                    break;
                }
        }

        return c;
    }
    Vector4 SpaceColor_dpl_unambi_mps(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.dpl_unambi_mps) / 120);

        return c;
    }
    Vector4 SpaceColor_dpl_raw_mps(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.dpl_raw_mps) / 120);

        return c;
    }
    /// <summary>
    /// Only modes 1 and 2 set a color; any other value returns the previous c.
    /// </summary>
    Vector4 SpaceColor_bandwidth_mode(PointCloudV4 pointCloud)
    {

        switch (pointCloud.bandwidth_mode)
        {
            case 1:
                {
                    c = Color.yellow;
                    break;
                }

            case 2:
                {
                    c = Color.cyan;
                    break;
                }
        }

        return c;
    }
    Vector4 SpaceColor_SNR_dB(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.SNR_dB) / 60);
        return c;
    }
    Vector4 SpaceColor_RCS_dB(PointCloudV4 pointCloud)
    {

        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.RCS_dBsm) / 50);
        return c;
    }

    /// <summary>
    /// Is_peak is divided by 4, so a value of 2 samples color_ispeak at 0.5.
    /// </summary>
    Vector4 SpaceColor_isPeak(PointCloudV4 pointCloud)
    {

        c = color_ispeak.Evaluate(pointCloud.Is_peak / 4f);

        return c;
    }

    /// <summary>
    /// Ghost classes 0 to 7 have fixed colors; any other value returns the previous c.
    /// </summary>
    Vector4 SpaceColor_IsGhost(PointCloudV4 pointCloud)
    {
        switch (pointCloud.Is_Ghost)
        {
            case 0:
                c = new Vector4(0, 93 / 255f, 149 / 255f, 1);
                break;
            case 1:
                c = new Vector4(13 / 255f, 133 / 255f, 98 / 255f, 1);
                break;
            case 2:
                c = new Vector4(101 / 255f, 111 / 255f, 44 / 255f, 1);
                break;
            case 3:
                c = new Vector4(128 / 255f, 105 / 255f, 24 / 255f, 1);
                break;
            case 4:
                c = new Vector4(159 / 255f, 147 / 255f, 88 / 255f, 1);
                break;
            case 5:
                c = new Vector4(159 / 255f, 66 / 255f, 22 / 255f, 1);
                break;
            case 6:
                c = new Vector4(181 / 255f, 16 / 255f, 147 / 255f, 1);
                break;
            case 7:
                c = new Vector4(113 / 255f, 55 / 255f, 137 / 255f, 1);
                break;

        }

        return c;
    }
    #endregion
}
