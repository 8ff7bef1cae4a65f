/*
 * Draws the current frame's points as flat markers on a whole-unit grid using GPU instancing.
 * Every 20 ms while single-frame display is on, a background thread takes the frame's point array
 * and length under ManageData._lookObject. It writes one rounded position and a fixed colour per
 * point into the positions and colors arrays, and a coroutine uploads those arrays and issues one
 * indirect draw each frame. The arrays grow when a frame outgrows instanceCount, and
 * SingletonManager's start and stop handlers run the thread and the coroutine together.
 */
using System.Threading;
using UnityEngine;
using DataSpace;

public class GridMap : MonoBehaviour
{
    public Mesh instanceMesh;
    public Material instanceMaterial;
    [Header("点云缓存数量")]
    public int instanceCount = 2048;
    private int cachedInstanceCount = -1;
    private ComputeBuffer positionBuffer;
    private ComputeBuffer argsBuffer;
    private ComputeBuffer colorBuffer;
    private uint[] args = new uint[5] { 0, 0, 0, 0, 0 };
    private uint numIndices;

    private Vector4[] positions;
    private Vector4[] colors;
    public Thread WorkerthreadC;
    private int pointlen;
    /// <summary>
    /// Largest point count seen; Hidepoints clears from the current count up to it.
    /// </summary>
    private int temppointlen;
    
    private void Awake()
    {
    }
    // Start is called before the first frame update
    private System.Collections.IEnumerator enumerator;
    void Start()
    {
        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        enumerator = DrawPointClouds();

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StartOccupancyGridPoint); // 绘制点云（线程）
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseOccupancyGridPoint);
    }
    void initGridMapThread()
    {
        CloseThread_Accu();
        WorkerthreadC = new Thread(GetPointsData);
        WorkerthreadC.Start();
        Debug.Log("开启连续点云线程");
    }
    void StartOccupancyGridPoint()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        
        initGridMapThread();
    }
    void CloseOccupancyGridPoint()
    {
        StopCoroutine(enumerator);
        CloseThread_Accu();
    }
    void Update()
    {
        if (cachedInstanceCount != instanceCount)
        {
            UpdateBuffers();
        }
    }
    System.Collections.IEnumerator DrawPointClouds()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return null;
            if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
            {
                positionBuffer.SetData(positions);
                colorBuffer.SetData(colors);
                instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000, 1000, 1000)), argsBuffer);
            }
        }
    }
    void CreatMap()
    {
        int index = -1;
        for (int h = -20; h < 20; h++)
        {
            for (int k = 0; k < 200; k++)
            {
                index = index + 1;
                positions[index] = new Vector4(-1 * k, 0, h , 1);
                colors[index] = new Vector4(1, 1, 1, 0);
            }
        }
    }

    void GetPointsData()
    {

        PointCloudV4[] pointCloudV4s = null;
        while (true)
        {
            try
            {
                Thread.Sleep(20);

                if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
                {
                    lock (Singleton<ManageData>.instance._lookObject)
                    {
                        // Only the array reference and the length are taken under the lock; the
                        // copy below reads the array after the lock is released.
                        pointCloudV4s = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds;
                        pointlen = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointcloudlength;
                    }
                    if (pointlen > instanceCount)
                    {
                        // Grows with 1000 spare slots: 2500 points on a capacity of 2048 give
                        // 3500. Update on the main thread sees the change and rebuilds the arrays
                        // on its next frame; writes beyond the old arrays before then throw and
                        // are caught below.
                        instanceCount = pointlen + 1000;
                    }
                    // When the count drops from 300 to 200, entries 200 to 299 are cleared; the
                    // maximum never shrinks.
                    if (temppointlen < pointlen)
                    {
                        temppointlen = pointlen;
                    }
                    else
                    {
                        Hidepoints(pointlen);
                    }

                    if (pointlen > 0)
                    {
                        for (int i = 0; i < pointlen; i++)
                        {
                            // X and Y are mirrored and rounded to whole units, and the height is
                            // fixed at -0.1: a point at (3.4, -1.6) becomes (-3, -0.1, 2).
                            positions[i] = new Vector4(Mathf.Round(-1 * pointCloudV4s[i].X), -0.1f, Mathf.Round(-1 * pointCloudV4s[i].Y), 1);
                            colors[i] = new Vector4(183.0f / 255, 1, 1, 1);
                        }
                    }
                    else
                    {
                        // An empty frame clears every entry up to the maximum.
                        Hidepoints(0);
                    }

                }
                else
                {
                    // With display off, entries keep being cleared on every pass.
                    Hidepoints(0);
                }
            }
            catch (System.Exception e)
            {
                // The exception is discarded and the next pass starts after the sleep.
                e.ToString();
            }
        }

    }
    /// <summary>
    /// Clears entries from index up to, but not including, temppointlen to a zero position and a
    /// red colour.
    /// </summary>
    private void Hidepoints(int index)
    {
        try
        {
            for (int h = index; h < temppointlen; h++)
            {
                positions[h] = new Vector4(0, 0, 0, 0);
                colors[h] = new Vector4(1, 0, 0, 1);
            }
        }
        catch (System.Exception e)
        {
            e.ToString();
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
        // Without a mesh the index count is 0 and the draw produces nothing.
        args[0] = numIndices;
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);
        cachedInstanceCount = instanceCount;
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
    public void SetPointCloudSize(float size)
    {
        Singleton<ManageData>.instance.PointCloudSize = size;
    }
    void OnApplicationQuit()
    {
        CloseThread_Accu();
    }
    public void CloseThread_Accu()
    {
        if (WorkerthreadC != null)
        {
            WorkerthreadC.Abort();
            Debug.Log("关闭点云数据线程");
        }
    }
    
}
