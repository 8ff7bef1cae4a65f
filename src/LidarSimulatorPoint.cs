/*
 * Draws a point cloud on the GPU by instancing one mesh per point, with each instance's position
 * and color held in compute buffers. A background thread polls ManageData for the latest
 * PointCloudV3 list. It moves each point into a frame centred on the vehicle and turned by its
 * heading, then writes the results into the positions and colors arrays. A coroutine on the main
 * thread copies those arrays into the buffers every frame and issues an indirect draw, whose
 * instance count comes from argsBuffer. When a frame holds more points than instanceCount, the
 * thread raises instanceCount and writes nothing until Update has rebuilt the buffers.
 */
using Google.Protobuf.Collections;
using Simulation.Data;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class LidarSimulatorPoint : MonoBehaviour
{
    [Header("point cloud caches")]
    public int instanceCount = 2048;

    public Mesh instanceMesh;
    public Material instanceMaterial;
    /// <summary>
    /// Set by the worker thread when a frame outgrows instanceCount; while true the thread writes
    /// nothing, and UpdateBuffers clears it again.
    /// </summary>
    private bool isUpdate;

    /// <summary>
    /// Starts at -1 so it differs from any instanceCount until UpdateBuffers has run once.
    /// </summary>
    private int cachedInstanceCount = -1;
    private ComputeBuffer positionBuffer;
    private ComputeBuffer argsBuffer;
    private ComputeBuffer colorBuffer;
    private uint numIndices;
    /// <summary>
    /// Indirect draw arguments: index count per instance, instance count, then three values left at
    /// zero.
    /// </summary>
    private uint[] args = new uint[5];

    private Vector4[] positions;
    private Vector4[] colors;
    public List<Vector4> AllColors = new List<Vector4>();
    [Header("色值")]
    public List<Color> allcolors = new List<Color>();
    public Thread WorkerthreadC;
    /// <summary>
    /// Point count of the latest frame read by the worker thread.
    /// </summary>
    private int pointlen = 0;
    /// <summary>
    /// Largest point count seen so far; it never shrinks, and Hidepoints clears slots up to this
    /// bound.
    /// </summary>
    private int temppointlen = 0;
    [Header("色卡")]
    public Gradient coloring_D;
    private Color c;
    private Vector4 colorvector4;

    void Awake()
    {
    }
    void Start()
    {
        // Five 4-byte values to match args; this must exist before UpdateBuffers writes the
        // arguments into it.
        argsBuffer = new ComputeBuffer(5, 4, ComputeBufferType.IndirectArguments);
        // Allocates the arrays before the coroutine and the thread start indexing them.
        UpdateBuffers();
        StartCoroutine(DrawPointClouds());
      
        WorkerthreadC = new Thread(GetPointsData);
        WorkerthreadC.Start();
        Debug.Log("开启点云显示");
    }
    void Update()
    {
        // Update starting position buffer
        if (cachedInstanceCount != instanceCount)
            UpdateBuffers();
    }
    IEnumerator DrawPointClouds()
    {
        // Waits one second before the first draw.
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            // Runs once per frame and uploads whatever the worker thread has written into the
            // arrays by then.
            yield return null;
            positionBuffer.SetData(positions);
            colorBuffer.SetData(colors);
            // Rebinding every frame keeps the material on the current buffers after UpdateBuffers
            // has replaced them.
            instanceMaterial.SetBuffer("positionBuffer", positionBuffer);
            instanceMaterial.SetBuffer("colorBuffer", colorBuffer);
            // The 1000-unit box centred on the origin is the only bounds used for culling all
            // instances.
            Graphics.DrawMeshInstancedIndirect(instanceMesh, 0, instanceMaterial,
                    new Bounds(Vector3.zero, new Vector3(1000.0f, 1000.0f, 1000.0f)), argsBuffer);
           
        }
    }

    /// <summary>
    /// Worker-thread loop that polls about once per millisecond and fills positions and colors slot
    /// by slot from the current point list.
    /// </summary>
    void GetPointsData()
    {
        RepeatedField<PointCloudV3> currentpointclouds = new RepeatedField<PointCloudV3>();
        while (true)
        {
            Thread.Sleep(1);
            if (ManageData.instance._frameData != null)
            {
                currentpointclouds = ManageData.instance._cloudV3Data.PointClouds;
                pointlen = currentpointclouds.Count;
                // Example: with instanceCount 2048, a frame of 3000 points sets instanceCount to
                // 3000 and isUpdate to true, and the next Update reallocates 3000 slots.
                if (!isUpdate && pointlen > instanceCount)
                {
                    isUpdate = true;
                    instanceCount = pointlen;
                }
                if (isUpdate == false)
                {
                    // A larger count only raises the maximum. Otherwise, slots from pointlen up to
                    // the maximum are cleared, so points left over from a bigger earlier frame
                    // vanish. For example, after 500 points and then 300, slots 300 to 499 are
                    // hidden.
                    if (temppointlen < pointlen)
                        temppointlen = pointlen;
                    else
                        Hidepoints(pointlen);

                    if (pointlen > 0)
                    {
                        for (int i = 0; i < pointlen; i++)
                        {
                            // Any exception for a point is swallowed, and that slot keeps its
                            // previous position and color.
                            try
                            {
                                PointV3 vehicletemp = ManageData.instance._vehicleInfo.VehicleWorldCoordinates;
                                // Offset from the vehicle in X and Z; Y is taken unchanged.
                                Vector3 temppoint = new Vector3(currentpointclouds[i].Coord.X - vehicletemp.X,
                                            currentpointclouds[i].Coord.Y, currentpointclouds[i].Coord.Z - vehicletemp.Z);
                                // Turns the offset by heading + 90 degrees in the XZ plane about
                                // the origin.
                                Vector3 rotatepoint = RotateAround(temppoint, new Vector3(0, 1, 0), ManageData.instance._vehicleInfo.Heading + 90);
                                // RotateAround returns y = 0, so the height is read again from the
                                // raw coordinate; x is shifted by -1.5.
                                positions[i] = new Vector4(rotatepoint.x  - 1.5f, currentpointclouds[i].Coord.Y, rotatepoint.z, 0.2f);
                                // Types 0 to 7 get fixed colors; any other type leaves the slot's
                                // earlier color in place.
                                switch (currentpointclouds[i].Type)
                                {
                                    case 0:
                                        colors[i] = new Vector4(0.0392156876f, 0, 1, 1);
                                        break;
                                    case 1:
                                        colors[i] = new Vector4(0.6313726f, 1, 0, 1);
                                        break;
                                    case 2:
                                        colors[i] = new Vector4(0, 0.6588235f, 0, 1);
                                        break;
                                    case 3:
                                        colors[i] = new Vector4(1, 0.4862745f, 0, 1);
                                        break;
                                    case 4:
                                        colors[i] = new Vector4(0, 0.7764706f, 0.08627451f, 1);
                                        break;
                                    case 5:
                                        colors[i] = new Vector4(0.2117647f, 0.3686275f, 0.8705882f, 1);
                                        break;
                                    case 6:
                                        colors[i] = new Vector4(0.3921569f, 0.3686275f, 0.5882353f, 1);
                                        break;
                                    case 7:
                                        colors[i] = new Vector4(0.3058824f, 0.4862745f, 0.7921569f, 1);
                                        break;
                                }


                            }
                            catch (System.Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        // An empty frame clears every slot up to the maximum count seen.
                        Hidepoints(0);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Releases the old buffers and allocates zero-filled buffers and arrays with instanceCount
    /// slots (at least 1). It binds them to the material and writes the mesh's index count and the
    /// instance count into argsBuffer. Finally it records the size and clears isUpdate so the
    /// worker thread resumes writing.
    /// </summary>
    void UpdateBuffers()
    {
        if (instanceCount < 1)
        {
            instanceCount = 1;
        }

        // Calculate new positions and update buffer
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
        isUpdate = false;
    }
    /// <summary>
    /// Releases all three GPU buffers and nulls them.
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
    /// Gives slots from index up to temppointlen - 1 a zero position and a color with zero alpha;
    /// an index at or past temppointlen changes nothing.
    /// </summary>
    void Hidepoints(int index)
    {
        for (int i = index; i < temppointlen; i++)
        {
            positions[i] = new Vector4(0, 0f, 0f, 0);
            colors[i] = new Vector4(0.08235294f, 0.105882354f, 0.1882353f, 0f);
        }
    }

    private void OnApplicationQuit()
    {
        CloseThread_singlePoint();
    }
    private void OnDestroy()
    {
        CloseThread_singlePoint();
    }
    /// <summary>
    /// Aborts the worker thread; it is called from both OnApplicationQuit and OnDestroy.
    /// </summary>
    public void CloseThread_singlePoint()
    {
        if (WorkerthreadC != null)
        {
            WorkerthreadC.Abort();
        }
    }

    /// <summary>
    /// Rotates pointA's x and z about centerB's x and z by angleDegrees, and the result's y is
    /// always 0. Example: (1, 0, 0) turned by 90 gives about (0, 0, 1).
    /// </summary>
    private Vector3 RotateAround(Vector3 pointA, Vector3 centerB, float angleDegrees)
    {
        float XX = (pointA.x - centerB.x) * Mathf.Cos(angleDegrees * Mathf.Deg2Rad) - (pointA.z - centerB.z) * Mathf.Sin(angleDegrees * Mathf.Deg2Rad) + centerB.x;
        float ZZ = (pointA.x - centerB.x) * Mathf.Sin(angleDegrees * Mathf.Deg2Rad) + (pointA.z - centerB.z) * Mathf.Cos(angleDegrees * Mathf.Deg2Rad) + centerB.z;
        return new Vector3(XX, 0, ZZ);
    }

}
