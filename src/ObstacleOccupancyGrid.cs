/*
 * Draws an occupancy grid with GPU instancing, stacking a column of instances on every occupied
 * cell. Start builds the buffers and registers the start and close methods with SingletonManager,
 * and the draw coroutine and the worker thread run only between those calls. The worker turns
 * ManageData._occupancyObstacleV3 cell lists into positions and colors, while the coroutine
 * uploads them every frame and draws them with DrawMeshInstancedIndirect. Both the fill pass and
 * the upload take ManageData._lookObject, so an upload happens either before or after a whole fill
 * pass.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using System.Threading;
using DataSpace;
/// <summary>
/// 占用格栅地图渲染
/// </summary>
public class ObstacleOccupancyGrid : MonoBehaviour
{
    #region 参数
    #region 点云缓存数量
    [Header("点云缓存数量")]
    public int instanceCount = 26000;
    /// <summary>
    /// Starts at -1 so Update rebuilds until UpdateBuffers records the built size.
    /// </summary>
    int cachedInstanceCount = -1;
    /// <summary>
    /// Indirect draw arguments; only the index count and instance count are written.
    /// </summary>
    uint[] args = new uint[5];
    #endregion
    #region mesh  
    public Mesh instanceMesh; //预制点云网格
    public Material instanceMaterial;//点云材质



    #endregion

    #region Gpu数据 
    ComputeBuffer positionBuffer;
    ComputeBuffer argsBuffer;
    ComputeBuffer colorBuffer;
    uint numIndices;
    Vector4[] positions; //坐标数据
    Vector4[] colors; //颜色数据
    public Thread WorkerthreadC; 
    int obstacleCount=0;
    #endregion
    /// <summary>
    /// Highest slot index written so far (an index, not a count), which is why Hidepoints runs to
    /// tempBoxlen + 1.
    /// </summary>
    int tempBoxlen=0;
    #endregion

    #region 功能函数
   
    void Awake()
    {

    }

    /// <summary>
    /// 开启占用格栅线程
    /// </summary>
    private void initGridMapThread()
    {
        
        // Aborts any previous worker so a repeated start leaves only one thread filling the
        // arrays.
        CloseThread_Accu();
        WorkerthreadC = new Thread(GetOccupancyGridData);
        WorkerthreadC.Start();
        Debug.Log("开启绘制Occupancy Grid");
    }
    IEnumerator enumerator;
    void Start()
    {

        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        enumerator=DrawPointClouds();
        // Outside code triggers start and stop of the grid drawing through SingletonManager.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(StartObstaclesOccupancyGrid);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseObstacleOccupancyGrid);
    }
    /// <summary>
    /// 开启占用格绘制
    /// </summary>
    void StartObstaclesOccupancyGrid()
    {
        // Stops the coroutine before starting it again, so only one draw loop runs at a time.
        if (enumerator!=null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        initGridMapThread();
    }
    void CloseObstacleOccupancyGrid()
    {
        // Relies on Start having set enumerator.
        StopCoroutine(enumerator);
        CloseThread_Accu();
    }


    void Update()
    {
        if (cachedInstanceCount != instanceCount)
            UpdateBuffers();
       
    }
    /// <summary>
    /// 占用格栅渲染协同
    /// </summary>
    IEnumerator DrawPointClouds()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            // Resumes every frame, because an indirect draw lasts only for the frame it is issued
            // in.
            yield return null;

            if (ManageData.instance.Is_Display_SingleFramePoint)
            {
                //设置数据传入 gpu

                lock (ManageData.instance._lookObject)
                {
                    positionBuffer.SetData(positions);
                    colorBuffer.SetData(colors);
                }

                    //设置材质
                    instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                    instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                    //绘制
                    Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000.0f, 1000.0f, 1000.0f)), argsBuffer);
            }
        }
    }


    /// <summary>
    /// 占用格栅数据更新 （要点 颜色）
    /// </summary>
    void GetOccupancyGridData()
    
    {
        float cellgirdsize = 0.5f;
        while (true)
        {
            // The cell size is reread on every pass and used for spacing and as the w size.
            cellgirdsize =ManageData.instance._cellGridSize;
            // Any exception, such as more slots needed than instanceCount holds, ends that pass
            // silently, and the loop retries 20 ms later.
            try
            {
                
                Thread.Sleep(20);
                if (ManageData.instance.Is_Display_SingleFramePoint)
                {
                    lock (ManageData.instance._lookObject)
                    {
                        // Pre-incremented from -1, so after the loops it is the last written slot,
                        // or -1 when there are no cells.
                        int index = -1;
                        obstacleCount = ManageData.instance._occupancyObstacleV3.Count;
                        
                        for (int i = 0; i < obstacleCount; i++)
                        {
                            for (int j = 0; j < ManageData.instance._occupancyObstacleV3[i].Count; j++)
                            {
                                
                                // The column height is the smallest integer at or above 1.5 / cell
                                // size. For example, 0.5 gives 3 instances at heights 0, 0.5 and
                                // 1.0.
                                for (int i2 = 0; i2 < 1.5f/ManageData.instance._cellGridSize; i2++)
                                {
                                    index++;
                                    // Cell indices become the world position of the cell centre.
                                    // For example, cell (4, 2) with size 0.5 gives x = 2.25 and z
                                    // = 1.25.
                                    positions[index] = new Vector4(ManageData.instance._occupancyObstacleV3[i][j].x * cellgirdsize + cellgirdsize / 2, i2 * cellgirdsize, ManageData.instance._occupancyObstacleV3[i][j].y * cellgirdsize + cellgirdsize / 2, cellgirdsize);
                                    colors[index] = new Vector4(1f, 1f, 1, 1);
                                }

                            }
                        }

                        // A new highest index is recorded; otherwise the slots after this pass's
                        // last index are cleared.
                        if (tempBoxlen < index)
                        {
                            tempBoxlen = index;
                        }
                        else
                        {

                            Hidepoints(index + 1);
                        }
                    }
                   
                }
                else
                {
                    Hidepoints(0);
                }
            }
            catch (Exception)
            {


            }
            
        }
    }
    /// <summary>
    /// 隐藏index之后的点
    /// </summary>
    void Hidepoints(int index)
    {
        try
        {
            // Clears from index through tempBoxlen inclusive. Hidden slots get w = 0 and an opaque
            // red color.
            for (int i = index; i < tempBoxlen+1; i++)
            {
                positions[i] = new Vector4(0, 0, 0, 0);
                colors[i] = new Vector4(1, 0, 0, 1);
            }
        }
        catch (Exception)
        {


        }


    }
    /// <summary>
    /// 占用格栅Gpu重写
    /// </summary>
    void UpdateBuffers()
    {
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

        numIndices = (instanceMesh != null) ? instanceMesh.GetIndexCount(0) : 0;
        args[0] = numIndices;
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);

        // Unlike the point-cloud renderer, there is no growth flag to clear; instanceCount changes
        // only from outside.
        cachedInstanceCount = instanceCount;
    }
    void OnDestroy()
    {
        // Stops the worker before the buffers and arrays it writes are released.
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
    //外部接口调用 重置单点渲染大小
    public void SetPointCloudSize(float size)
    {
        // Only stores the size in ManageData; this renderer sets w from the cell size instead.
        ManageData.instance.PointCloudSize = size;
    }
    /// <summary>
    /// 点云图线程关闭
    /// </summary>
    private void OnApplicationQuit()
    {
        CloseThread_Accu();
    }
    public void CloseThread_Accu()
    {
        if (WorkerthreadC != null)
        {
            // Abort ends the polling loop; the thread is not joined.
            WorkerthreadC.Abort();
        }

    }
    #endregion



}
