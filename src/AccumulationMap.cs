/*
 * Accumulates successive point-cloud frames into position and color arrays and draws them with one
 * indirect instanced call. A worker thread polls the shared ManageData frame every 20 ms. For each
 * frame whose id follows the previous one, it writes every point at a running counter that runs on
 * across frames and wraps at the cache size, coloring it through a lookup keyed by _pointColorType.
 * A coroutine on the main thread uploads both arrays and draws every frame. When a frame is larger
 * than the cache, the worker raises instanceCount, and Update reallocates the buffers on the main
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Seting.pointcloud;
using DataSpace;

public class AccumulationMap : MonoBehaviour
{
    /// <summary>
    /// While this is true, incoming frames are not accumulated until UpdateBuffers reallocates and
    /// clears it.
    /// </summary>
    bool isUpdate;//当数据数量大于总数量时更新一次buffer
    public Mesh instanceMesh;
    public Material instanceMaterial;
    [Header("点云缓存数量")]
    public int instanceCount = 10000;
    /// <summary>
    /// Starts at -1 so it cannot match before the first allocation. Update compares instanceCount
    /// against it to detect resizes.
    /// </summary>
    private int cachedInstanceCount = -1;
    private ComputeBuffer positionBuffer;
    private ComputeBuffer argsBuffer;
    private ComputeBuffer colorBuffer;
    /// <summary>
    /// Indirect draw arguments: [0] is the index count of submesh 0 and [1] is the instance count.
    /// The remaining three stay zero.
    /// </summary>
    private uint[] args = new uint[5];
    private uint numIndices;
    Vector4[] positions;
    Vector4[] colors;
    /// <summary>
    /// Maps ManageData._pointColorType to a per-point color function. Unknown keys fall back to
    /// entry -1.
    /// </summary>
    private Dictionary<int, Func<PointCloudV4, Vector4>> colorsType = new Dictionary<int, Func<PointCloudV4, Vector4>>();
    public Thread WorkerthreadC;

    private int pointlen;
    /// <summary>
    /// Largest frame length seen so far. Hidepoints blanks slots from a given index up to this
    /// value.
    /// </summary>
    private int temppointlen;

    DataFrame dataFrame;
    [SerializeField]
    [Header("默认色卡")]
    public Gradient coloring_D;
    [Header("xyz-轴向色卡")]
    [SerializeField]
    public Gradient coloring_XYZ;
    Color c;
    IEnumerator enumerator;
    bool isxyz;
    private int countPoints;
    private int frameID;
    /// <summary>
    /// The previous frame's id. A frame is accumulated only when its id is exactly one more than
    /// this.
    /// </summary>
    private int tempFrameID;
    private double timestampFrame;
    private double temptimestampFrame;

    private void Awake()
    {
        InitColorType();
    }

    void Start()
    {
        // Must exist before UpdateBuffers, which writes the args into it. It holds five uints of 4
        // bytes each.
        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        UpdateBuffers();
        enumerator = DrawPointClouds();
        StartAccuPoint();
    }
   
    void initAccuThread()
    {
        // Closing any running worker first means repeated starts leave only one thread polling.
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

    void Update()
    {
        // The worker only changes instanceCount, so the reallocation happens here on the main
        // thread, on the next frame after the change.
        if (instanceCount != cachedInstanceCount)
        {
            UpdateBuffers();
        }
    }
    
    IEnumerator DrawPointClouds()
    {
        dataFrame = new DataFrame();
        yield return new WaitForSeconds(1);
        while (true)
        {
            // Uploads the full arrays and draws every frame, since a draw lasts one frame, and only
            // while single-frame display is on.
            yield return null;
            if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)//如果更新一次缓存
            {
                //缓存
                positionBuffer.SetData(positions);
                colorBuffer.SetData(colors);

                instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
                instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
                // The 1000-unit bounds box around the origin is what Unity uses for culling this
                // draw.
                Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial, new Bounds(Vector3.zero, new Vector3(1000f, 1000f, 1000f)), argsBuffer);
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
                Thread.Sleep(20);
                if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
                {
                    lock (Singleton<ManageData>.instance._lookObject)
                    {
                        // Only the frame reference is taken under the lock. Its fields are read
                        // after the lock is released.
                        dataFrame = Singleton<ManageData>.instance._responseFramesData.dataFrame;

                    }

                    frameID = dataFrame.id;
                    timestampFrame = dataFrame.timestamp;
                    pointlen = dataFrame.pointcloudlength;
                    // Example: a 12,000-point frame against instanceCount 10,000 sets 13,000 and
                    // flags a resize, so this frame adds no points.
                    if (pointlen > instanceCount)
                    {
                        instanceCount = pointlen + 1000;
                        isUpdate = true;
                    }
                    // When this frame is not longer than the largest seen, slots from pointlen up
                    // to that maximum are blanked. For example, with a maximum of 8,000 and a
                    // frame of 5,000, slots 5,000 to 7,999 are cleared.
                    if (temppointlen < pointlen)//先多后少
                    {
                        temppointlen = pointlen;
                    }
                    else
                    {
                        Hidepoints(pointlen);
                    }

                    // Frames that skip or repeat an id, or that arrive while a resize is pending,
                    // are dropped. For example, ids 41 then 43 add nothing, but 44 would then be
                    // accepted.
                    if (!isUpdate && (frameID - tempFrameID) == 1)//连续frame
                    {
                        if (pointlen > 0)
                        {
                            for (var i = 0; i < pointlen; i++)//刷新所有点
                            {
                                // countPoints runs on across frames, so each point takes the next
                                // slot after all earlier frames' points; past the last slot it goes
                                // back to 0 and overwrites the oldest. It is incremented before the
                                // write.
                                countPoints = (countPoints + 1) % instanceCount;
                                // A point outside the ManageData X/Y/Z limits still uses a slot,
                                // but it gets an all-zero vector, which also makes its size zero.
                                isxyz = SetingPointCloudV4.ShowldDisplay(dataFrame.pointClouds[i], Singleton<ManageData>.instance.pointcloud_X_min,
                                    Singleton<ManageData>.instance.pointcloud_X_max, Singleton<ManageData>.instance.pointcloud_Y_min,
                                    Singleton<ManageData>.instance.pointcloud_Y_max, Singleton<ManageData>.instance.pointcloud_Z_min,
                                    Singleton<ManageData>.instance.pointcloud_Z_max);
                                if (isxyz)
                                {
                                    // Converts sensor axes to Unity's: x is negated, sensor Z
                                    // becomes up, and sensor Y is negated as depth. For example,
                                    // (1,2,3) becomes (-1,3,-2). w carries the current point size.
                                    positions[countPoints] = new Vector4(-1.0f * dataFrame.pointClouds[i].X,
                                        1.0f * dataFrame.pointClouds[i].Z, -1.0f * dataFrame.pointClouds[i].Y, Singleton<ManageData>.instance.PointCloudSize);
                                }
                                else
                                {
                                    positions[countPoints] = new Vector4(0f, 0f, 0f, 0f);
                                }

                                // An unknown color type falls back to the sensor-type coloring.
                                if (colorsType.TryGetValue(Singleton<ManageData>.instance._pointColorType, out var colorFunc))
                                {
                                    colors[countPoints] = colorFunc(dataFrame.pointClouds[i]);
                                }
                                else
                                {
                                    colors[countPoints] = colorsType[-1](dataFrame.pointClouds[i]);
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
                    // With single-frame display off, every slot up to the largest frame length is
                    // blanked.
                    Hidepoints(0);
                }

                // Recorded even when nothing was added, so the next frame is judged against this
                // one.
                temptimestampFrame = timestampFrame;
                tempFrameID = frameID;

                Debug.Log($"Frame:{frameID}累加数量: {countPoints}");
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 更新显示全局buffer
    /// </summary>
    void UpdateBuffers()
    {
        // Kept at 1 or more because a ComputeBuffer needs at least one element.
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
        // The stride of 16 bytes is four floats per instance.
        positionBuffer = new ComputeBuffer(instanceCount, 16); //16(x坐标,y坐标,z坐标,type)
        colorBuffer = new ComputeBuffer(instanceCount, 16);//16(rgba)
        positions = new Vector4[instanceCount];
        colors = new Vector4[instanceCount];
        positionBuffer.SetData(positions);
        colorBuffer.SetData(colors);

        instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
        instanceMaterial.SetBuffer("colorBuffer", colorBuffer);

        // Index count of submesh 0. With no mesh, the draw uses zero indices.
        numIndices = instanceMesh != null ? instanceMesh.GetIndexCount(0) : 0;
        args[0] = numIndices;
        args[1] = (uint)instanceCount;
        argsBuffer.SetData(args);
        cachedInstanceCount = instanceCount;
        // Clearing the flag lets the worker resume accumulating into the new zero-filled arrays.
        isUpdate = false;
    }


    /// <summary>
    /// Releases the GPU buffers and nulls them so they are not used after release.
    /// </summary>
    void OnDestroy()
    {
        CloseThread_Accu();
        // Release gracefully.
        if (positionBuffer != null)
        {
            positionBuffer.Release();
        }
        positionBuffer = null;
        if (colorBuffer != null)
        {
            colorBuffer.Release();
        }
        colorBuffer = null;
        if (argsBuffer != null)
        {
            argsBuffer.Release();
        }
        argsBuffer = null;
    }

    void Hidepoints(int index)
    {
        try
        {
            // Runs from index up to temppointlen. Nothing happens when index is already at or past
            // it.
            for (int i = index; i < temppointlen; i++)
            {
                positions[i] = new Vector4(0f, 0f, 0f, 0f);
                // Hidden slots get zero position and size, plus a fixed dark color with zero
                // alpha.
                colors[i] = new Vector4(0.08235294f, 0.105882354f, 0.1882353f, 0);
            }
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Affects only points stored after this call, because the size is baked into w when each point
    /// is written.
    /// </summary>
    public void SetPointCloudSize(float size)
    {
        Singleton<ManageData>.instance.PointCloudSize = size;
    }

    private void OnApplicationQuit()
    {
        CloseThread_Accu();
    }

    public void CloseThread_Accu()
    {
        if (WorkerthreadC != null)
        {
            // Abort wakes the worker from Thread.Sleep and ends it.
            WorkerthreadC.Abort();
            Debug.Log("关闭点云数据线程");
        }
    }

    private Vector4 SetcolorZ(PointCloudV4 accuPointCloud)
    {
        // Heights at or below 0.15 take the gradient's start. Above that, Z/20 is the sample
        // point: Z = 5 samples at 0.25, and Z = 20 reaches the end.
        if (accuPointCloud.Z <= 0.15f)
        {
            c = coloring_D.Evaluate(0f);
        }
        else
        {
            c = coloring_D.Evaluate(accuPointCloud.Z / 20f);
        }
        return c;
    }

    private void InitColorType()
    {
        // Keys are the _pointColorType values. -1 doubles as the fallback for unknown keys.
        colorsType = new Dictionary<int, Func<PointCloudV4, Vector4>>()
        {
            {-1, sensorID => SensorTypeColor(sensorID)},
            {0, x => SpaceColor_X(x)},
            {1, y => SpaceColor_Y(y)},
            {2, z => SetcolorZ(z)},
            {12, isGhost => SpaceColor_IsGhost(isGhost)}
        };
    }
    
    private Vector4 SensorTypeColor(PointCloudV4 pointCloud)
    {
        // Type 2 gets one fixed color, and every other type gets a second one.
        if (pointCloud.type == 2)
        {
            c = new Color(1, 0, 0.9176471f);
        }
        else
        {
            c = new Color(0, 0.7764706f, 0.08627451f);
        }
        return c;
    }

    private Vector4 SpaceColor_X(PointCloudV4 pointCloud)
    {
        // |X| is divided by 400, so |X| = 100 samples the gradient at 0.25.
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.X) / 400f);
        return c;
    }
    
    private Vector4 SpaceColor_Y(PointCloudV4 pointCloud)
    {
        // Y uses a 100-unit span, so |Y| = 50 samples at 0.5.
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Y) / 100f);
        return c;
    }
    private Vector4 SpaceColor_Z(PointCloudV4 pointCloud)
    {
        // Z uses a 50-unit span, so |Z| = 25 samples at 0.5.
        c = coloring_XYZ.Evaluate(Math.Abs(pointCloud.Z) / 50f);
        return c;
    }

    private Vector4 SpaceColor_IsGhost(PointCloudV4 pointCloud)
    {
        // Is_Ghost values other than 0 or 1 leave c unchanged, so the previous point's color is
        // returned.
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
    /// All six bounds are inclusive, so a point lying exactly on a min or max is kept.
    /// </summary>
    public static bool ShowldDisplay(PointCloudV4 pointCloudV4, float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
    {
        return pointCloudV4.X >= minX && pointCloudV4.X <= maxX && pointCloudV4.Y >= minY && pointCloudV4.Y <= maxY &&
               pointCloudV4.Z >= minZ && pointCloudV4.Z <= maxZ;
    }

    
}
