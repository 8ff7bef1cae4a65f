/*
 * Draws an accumulated point cloud with GPU instancing. A background thread polls ManageData every
 * 20 ms and fills the positions and colors arrays. A coroutine then uploads those arrays each
 * frame into compute buffers and issues one indirect instanced draw. When a frame holds more
 * points than the current capacity, the worker raises instanceCount and sets isUpdate, and Update
 * reallocates the buffers on the main thread. Start must run before the StartAccuPoint and
 * StopAccuPoint callbacks registered with SingletonManager, because it creates the args buffer and
 * the coroutine iterator.
 */
using DataSpace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Rendering;
using static UnityEngine.Mesh;

public class InstancedAccuPoint : MonoBehaviour
{
    public Mesh instanceMesh;
    public Material instanceMaterial;
    [Header("点云缓存数量")]
    public int instanceCount = 10000;
    /// <summary>
    /// Starts at -1 so it differs from instanceCount until UpdateBuffers first records the
    /// allocated capacity.
    /// </summary>
    private int cachedInstanceCount = -1;
    /// <summary>
    /// Set by the worker when it grows instanceCount; while true the worker writes nothing into the
    /// arrays, and UpdateBuffers clears it after reallocating.
    /// </summary>
    private bool isUpdate;

    private ComputeBuffer positionBuffer;
    private ComputeBuffer argsBuffer;
    private ComputeBuffer colorBuffer;
    private uint numIndices;
    private Vector4[] positions;
    private Vector4[] colors;
    /// <summary>
    /// Indirect draw arguments: slot 0 holds the submesh index count and slot 1 the instance count;
    /// the remaining slots stay zero.
    /// </summary>
    private uint[] args = new uint[5];

    public Thread WorkerthreadC;
    private int pointlen;
    /// <summary>
    /// Largest point count seen so far; Hidepoints clears slots from the current count up to this
    /// value.
    /// </summary>
    private int temppointlen;
    private DataSpace.AccuPointDataFrame dataFrame;
    /// <summary>
    /// Maps ManageData._pointColorType to a per-point color function; key -1 is the fallback used
    /// for unknown types.
    /// </summary>
    private Dictionary<int, Func<DataSpace.AccuPointCloud, Vector4>> colorsType = new Dictionary<int, Func<AccuPointCloud, Vector4>>();

    [SerializeField]
    [Header("默认色卡")]
    public Gradient coloring_D;
    [Header("xyz-轴向色卡")]
    [SerializeField]
    public Gradient coloring_XYZ;
    private Color c;
    private IEnumerator enumerator;
    private bool isxyz;

    private void Awake()
    {
        InitColorType();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Created before UpdateBuffers because UpdateBuffers writes the args array into it.
        argsBuffer = new ComputeBuffer(5, sizeof(uint), ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        enumerator = DrawPointClouds();
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StartAccuPoint);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StopAccuPoint);
    }
    private void initAccuThread()
    {
        // Stops any earlier worker first, so only one thread writes the shared arrays.
        CloseThread_Accu();
        WorkerthreadC = new Thread(GetPointsData);
        WorkerthreadC.Start();
        Debug.Log("开启连续点云线程");
    }
    private void StartAccuPoint()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        initAccuThread();
    }
    private void StopAccuPoint()
    {
        StopCoroutine(enumerator);
        CloseThread_Accu();
    }
    // Update is called once per frame
    void Update()
    {
        // Reallocation runs here on the main thread after the worker has raised instanceCount.
        if (cachedInstanceCount != instanceCount)
        {
            UpdateBuffers();
        }
    }
    IEnumerator DrawPointClouds()
    {
        dataFrame = new DataSpace.AccuPointDataFrame();
        //等待启动连接
        yield return new WaitForSeconds(1f);
        //协程的死循环，不能有持续时间
        while (true)
        {
            yield return null;
            // The arrays are uploaded every frame while display is on, whether or not the worker
            // changed them.
            if (ManageData.instance.Is_Display_AccumuationPoint)
            {
                positionBuffer.SetData(positions);
                colorBuffer.SetData(colors);
                instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                // Draws instanceCount instances, so unused slots are drawn too; they hold zero
                // vectors. Culling uses a 1000-unit cube at the origin.
                Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000.0f, 1000.0f, 1000.0f)), argsBuffer, castShadows: ShadowCastingMode.Off, receiveShadows: false, layer: 6);
            }
           
        }
    }
    /// <summary>
    /// 获取点云数据
    /// </summary>
    private void GetPointsData()
    {
        while (true)
        {
            try
            {
                // Fixes the polling rate at roughly 50 checks per second.
                Thread.Sleep(20);
                if (ManageData.instance.Is_Display_AccumuationPoint)
                {
                    //当数据接收到时，将官方的dataframe里面的数据取出来
                    lock (ManageData.instance._lookObject)
                    {
                        // Only the frame reference is taken under the lock; its fields are read
                        // after the lock is released.
                        dataFrame = ManageData.instance._accuPointDataFrame;
                    }

                    pointlen = dataFrame.accuPointCloudlength;
                    if (pointlen > instanceCount)
                    {
                        // Example: with capacity 10000, a 12000-point frame sets instanceCount to
                        // 13000, and this frame's points are skipped until Update reallocates.
                        instanceCount = pointlen + 1000;
                        isUpdate = true;
                    }
                    //记录每一帧最大值的的位置
                    if (temppointlen < pointlen)
                    {
                        temppointlen = pointlen;
                    }
                    else
                    {
                        //隐藏
                        Hidepoints(pointlen);
                    }
                    if (!isUpdate)
                    {
                        if (pointlen > 0)
                        {
                            for (int i = 0; i < pointlen; i++)
                            {
                                // Tests the raw coordinates against the ManageData bounds; a point
                                // outside the box gets a zero position.
                                isxyz = ShowldDisplay(dataFrame.accuPointClouds[i],
                                    ManageData.instance.pointcloud_X_min,
                                    ManageData.instance.pointcloud_X_max,
                                    ManageData.instance.pointcloud_Y_min,
                                    ManageData.instance.pointcloud_Y_max,
                                    ManageData.instance.pointcloud_Z_min,
                                    ManageData.instance.pointcloud_Z_max);
                                if (isxyz)
                                {
                                    // Remaps the axes to (-X, Z, -Y) and stores the point size in
                                    // w.
                                    positions[i] = new Vector4(-1.0f * dataFrame.accuPointClouds[i].X, (1.0f * dataFrame.accuPointClouds[i].Z), -1.0f * dataFrame.accuPointClouds[i].Y, ManageData.instance.PointCloudSize);
                                }
                                else
                                {
                                    positions[i] = new Vector4(0, 0, 0, 0.0f);
                                }
                                Func<AccuPointCloud, Vector4> func;
                                // An unknown color type falls back to the sensor-type coloring
                                // under key -1.
                                if (colorsType.TryGetValue(ManageData.instance._pointColorType, out func))
                                {
                                    colors[i] = func(dataFrame.accuPointClouds[i]);
                                }
                                else
                                {
                                    colors[i] = colorsType[-1](dataFrame.accuPointClouds[i]);
                                }
                            }
                        }
                        else
                        {
                            Hidepoints(0);
                        }
                    }
                }
                else
                {
                    //没有点云数据的时候，隐藏掉之前显示的点云
                    Hidepoints(0);
                }
              
            }
            catch (Exception)
            {
            }
          
        }
    }
    void UpdateBuffers()
    {
        //优先执行的位，防止crash
        if (instanceCount < 1)
        {
            instanceCount = 1;
        }
        //确保数组内存是够的
        if (positionBuffer != null)
        {
            positionBuffer.Release();
        }
        if (colorBuffer != null)
        {
            colorBuffer.Release();
        }
        // A stride of 16 bytes holds one Vector4 of four floats per instance.
        positionBuffer = new ComputeBuffer(instanceCount, 16);
        colorBuffer = new ComputeBuffer(instanceCount, 16);
        positions = new Vector4[instanceCount];
        colors = new Vector4[instanceCount];

        positionBuffer.SetData(positions);
        colorBuffer.SetData(colors);
        instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
        instanceMaterial.SetBuffer("colorBuffer", colorBuffer);

        // Uses the index count of submesh 0, or 0 when no mesh is assigned.
        numIndices = (instanceMesh != null) ? instanceMesh.GetIndexCount(0) : 0;
        args[0] = numIndices;
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);
        cachedInstanceCount = instanceCount;
        isUpdate = false;
    }
    void OnDestroy()
    {
        CloseThread_Accu();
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
    private void Hidepoints(int index)
    {
        try
        {
            // Clears slots starting at index up to the largest count seen; any exception, such as
            // an index past the array end, is swallowed.
            for (int i = index; i < temppointlen; i++)
            {
                positions[i] = new Vector4(0, 0, 0, 0);
                // Hidden points get a fixed dark color with zero alpha.
                colors[i] = new Vector4(0.08235294f, 0.105882354f, 0.1882353f, 0.00f);
            }
        }
        catch (System.Exception ex)
        {
        }
    }
    public void SetPointCloudSize(float size)
    {
        ManageData.instance.PointCloudSize = size;
    }
    private void OnApplicationQuit()
    {
        CloseThread_Accu();
    }
    /// <summary>
    /// 关闭点云线程对象
    /// </summary>
    public void CloseThread_Accu()
    {

        if (WorkerthreadC != null)
        {
            // Aborts the worker thread wherever it is in its loop.
            WorkerthreadC.Abort();
            Debug.Log("关闭点云数据线程");
        }
    }
    /// <summary>
    /// Example: Z = 10 evaluates the default gradient at 0.5; any Z up to 0.15 uses the gradient's
    /// start.
    /// </summary>
    private Vector4 SetcolorZ(AccuPointCloud accuPointCloud)
    {
        //小于等于0.15的值
        if (accuPointCloud.Z <= 0.15f)
        {
            c = coloring_D.Evaluate(0);
        }
        //大于0.15的值
        else
        {
            c = coloring_D.Evaluate(accuPointCloud.Z / 20);
        }
        return c;
    }

    void InitColorType() 
    {
        // Key 2 uses SetcolorZ with the default gradient, not SpaceColor_Z.
        colorsType.Add(-1, sensorID => SensorTypeColor(sensorID));
        colorsType.Add(0, x => SpaceColor_X(x));
        colorsType.Add(1, y => SpaceColor_Y(y));
        colorsType.Add(2, z => SetcolorZ(z));
        colorsType.Add(12, isGhost => SpaceColor_IsGhost(isGhost));
    }

    Vector4 SensorTypeColor(DataSpace.AccuPointCloud pointCloud)
    {
        // Type 2 gets one fixed color and every other type gets a second one, both fully opaque.
        if (pointCloud.type == 2)
        {
            c = new Vector4(255 / 255f, 0 / 255f, 234 / 255f, 1);
        }
        else
        {
            c = new Vector4(0 / 255f, 198 / 255f, 22 / 255f, 255 / 255f);
        }

        return c;
    }
    Vector4 SpaceColor_X(DataSpace.AccuPointCloud pointCloud)
    {
        // Distance from the axis is scaled down by 400 for X, 100 for Y and 50 for Z before
        // sampling the XYZ gradient.
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.X) / 400);
        return c;
    }
    Vector4 SpaceColor_Y(DataSpace.AccuPointCloud pointCloud)
    {
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Y) / 100);
        return c;
    }
    Vector4 SpaceColor_Z(DataSpace.AccuPointCloud pointCloud)
    {
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Z) / 50);
        return c;
    }
    Vector4 SpaceColor_IsGhost(DataSpace.AccuPointCloud pointCloud)
    {
        // Values other than 0 and 1 return whatever color the shared field c last held.
        switch (pointCloud.Is_Ghost)
        {
            case 0:
                c = Color.green;
                break;
            case 1:
                c = Color.red;
                break;
        }
        return c;
    }
    /// <summary>
    /// 点云是否显示根据的空间范围
    /// </summary>
    /// <param name="accuPointCloud"></param>
    /// <returns></returns>
    public static bool ShowldDisplay(AccuPointCloud accuPointCloud, float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
    {
        // All bounds are inclusive on every axis.
        return (accuPointCloud.X >= minX && accuPointCloud.X <= maxX) && (accuPointCloud.Y >= minY && accuPointCloud.Y <= maxY) && (accuPointCloud.Z >= minZ && accuPointCloud.Z <= maxZ);
    }
}
class PointCloudInfo
{
    public Color pointcolor { get; set; }
    public int type { get; set; }
}
