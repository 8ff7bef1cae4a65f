/*
 * Draws accumulated points from ManageData._accuPointDataFrame with GPU instancing, coloured by
 * each point's type and limited to the types chosen in six ManageData settings. Every 20 ms while
 * accumulation display is on, a background thread fills the positions and colors arrays, and a
 * coroutine uploads them and issues one indirect draw each frame. When a frame outgrows
 * instanceCount, the thread raises the count, sets isUpdate and stops writing points until Update
 * on the main thread rebuilds the arrays. It resumes once UpdateBuffers clears the flag.
 * SingletonManager's start and stop handlers run the thread and the coroutine together.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using DataSpace;
using System.Threading;
using UnityEngine.Rendering;

public class InstanceGhostPointCloud : MonoBehaviour
{

    [Header("点云缓存数量")]
    public int instanceCount = 10000;
    /// <summary>
    /// Set by the worker when capacity must grow and cleared by UpdateBuffers; while it is set, the
    /// worker writes no points.
    /// </summary>
    private bool isUpdate;
    private int cachedInstanceCount = -1;
    private ComputeBuffer positionBuffer;
    private ComputeBuffer argsBuffer;
    private ComputeBuffer colorBuffer;
    private uint[] args = new uint[5] { 0, 0, 0, 0, 0 };
    private uint numIndices;
    
    [Header("color type")]
    public List<Color> typecolors = new List<Color>();
    /// <summary>
    /// Colour per point type, indexed by the type value, so every type that passes the filter needs
    /// an entry here.
    /// </summary>
    public List<Vector4> typeColorVector4s = new List<Vector4>();

    private Vector4[] positions;
    private Vector4[] colors;
    public Thread WorkerthreadC;
    private int pointlen;
    /// <summary>
    /// Largest point count seen; Hidepoints clears from the current count up to it.
    /// </summary>
    private int temppointlen;
    private AccuPointDataFrame dataFrame;
    
    private void Awake()
    {
    }
    // Start is called before the first frame update
    private System.Collections.IEnumerator enumerator;
    public Mesh instanceMesh;
    public Material instanceMaterial;
    void Start()
    {
        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        enumerator = DrawGhostPointClouds();

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StartGhostPoint); // 绘制点云（线程）
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StopGhostPoint);
    }
    void initGhostPointThread()
    {
        CloseThread_GhostPoint();
        WorkerthreadC = new Thread(GetPointsData);
        WorkerthreadC.Start();
        Debug.Log("开启Ghost点云线程");
    }
    void StartGhostPoint()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        initGhostPointThread();
    }
    void StopGhostPoint()
    {
        StopCoroutine(enumerator);
        CloseThread_GhostPoint();
    }
    void Update()
    {
        if (cachedInstanceCount != instanceCount)
        {
            UpdateBuffers();
        }
    }
    System.Collections.IEnumerator DrawGhostPointClouds()
    {
        // Created when the coroutine first runs; the worker replaces it with the shared frame on
        // each pass.
        dataFrame = new AccuPointDataFrame();
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return null;
            if (Singleton<ManageData>.instance.Is_Display_AccumuationPoint)
            {
                positionBuffer.SetData(positions);
                colorBuffer.SetData(colors);
                instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000, 1000, 1000)), argsBuffer);
            }
        }
    }

    void GetPointsData()
    {
        while (true)
        {
            // This loop has no try block, so an exception, such as a type with no colour entry,
            // ends the worker thread.
            Thread.Sleep(20);
            if (Singleton<ManageData>.instance.Is_Display_AccumuationPoint)
            {
                dataFrame = Singleton<ManageData>.instance._accuPointDataFrame;
                pointlen = dataFrame.accuPointCloudlength;
                if (pointlen > instanceCount)
                {
                    // 12000 points on a capacity of 10000 raise it to 13000; isUpdate holds off
                    // writing until the main thread has rebuilt the arrays at that size.
                    instanceCount = pointlen + 1000;
                    isUpdate = true;
                }
                // A count dropping from 500 to 300 clears positions 300 to 499; the maximum never
                // shrinks.
                if (temppointlen < pointlen)
                {
                    temppointlen = pointlen;
                }
                else
                {
                    Hidepoints(pointlen); // 隐藏剩余点
                }
                if (!isUpdate)
                {
                    if (pointlen > 0)
                    {
                        for (int i = 0; i < pointlen; i++)
                        {
                            // A point is drawn only if its type equals one of the six selected
                            // type values.
                            if (ShowGhostPointDisplay(dataFrame.accuPointClouds[i],
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_0,
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_1,
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_2,
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_3,
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_4,
                            Singleton<ManageData>.instance._Is_ShowghostPointCloud_5))
                            {
                                // Axes map as (X, Y, Z) -> (-X, Z, -Y), and w carries
                                // PointCloudSize for each instance.
                                positions[i] = new Vector4(-1 * dataFrame.accuPointClouds[i].X ,
                                1 * dataFrame.accuPointClouds[i].Z, -1 * dataFrame.accuPointClouds[i].Y, Singleton<ManageData>.instance.PointCloudSize);
                                // 点云颜色
                                colors[i] = typeColorVector4s[dataFrame.accuPointClouds[i].type];
                            }
                            else
                            {
                                // A filtered-out point gets a zero position with w 0; its colour
                                // is left as it was.
                                positions[i] = new Vector4(0,0,0,0);
                            }
                        }
                    }
                    else
                    {
                        // An empty frame clears every entry up to the maximum.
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
    /// Clamps the count to at least 1, replaces the buffers and arrays with zeroed ones of that
    /// size, rebinds them and stores the count in the indirect arguments.
    /// </summary>
    private void UpdateBuffers()
    {

        // Positions
        if (instanceCount < 1)
        {
            instanceCount = 1;
        }
        if (positionBuffer != null)
            positionBuffer.Release();
        if (colorBuffer != null)
            colorBuffer.Release();
        positionBuffer = new ComputeBuffer(instanceCount, 16);
        colorBuffer = new ComputeBuffer(instanceCount, 16);
        positions = new Vector4[instanceCount];
        colors = new Vector4[instanceCount];
        positionBuffer.SetData(positions);
        colorBuffer.SetData(colors);
        instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
        instanceMaterial.SetBuffer("colorBuffer", colorBuffer);

        // Indirect args
        numIndices = (instanceMesh != null) ? instanceMesh.GetIndexCount(0) : 0;
        args[0] = numIndices;
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);
        cachedInstanceCount = instanceCount;
        // Clearing the flag here lets the worker write into the rebuilt arrays on its next pass.
        isUpdate = false;
    }

    void OnDestroy()
    {
        CloseThread_GhostPoint();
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
    /// Zeroes positions from index up to, but not including, temppointlen and leaves colours
    /// untouched. A write past the array end, which can happen before a rebuild, is caught and ends
    /// the clear.
    /// </summary>
    private void Hidepoints(int index)
    {
        try
        {
            for (int h = index; h < temppointlen; h++)
            {
                positions[h] = new Vector4(0, 0, 0, 0);
            }
        }
        catch (System.Exception e)
        {
            e.ToString();
        }
    }
    public void SetPointCloudSize(float size)
    {
        Singleton<ManageData>.instance.PointCloudSize = size;
    }
    void OnApplicationQuit()
    {

        CloseThread_GhostPoint();
    }
    public void CloseThread_GhostPoint()
    {
        if (WorkerthreadC != null)
        {
            WorkerthreadC.Abort();
            Debug.Log("关闭Ghost点云数据线程");
        }
    }
    /// <summary>
    /// True when the point's type equals any of the six values: type 3 checked against 0, 1, 3, 9,
    /// 9, 9 returns true, and repeated values are allowed.
    /// </summary>
    private bool ShowGhostPointDisplay(AccuPointCloud accuPointCloud, ushort type_0
    , ushort type_1, ushort type_2, ushort type_3,
    ushort type_4, ushort type_5)
    {
        if (accuPointCloud.type == type_0 || accuPointCloud.type == type_1 || accuPointCloud.type == type_2
                || accuPointCloud.type == type_3 || accuPointCloud.type == type_4 || accuPointCloud.type == type_5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
