/*
 * Draws the free-space region from ManageData._freeSpaceData in two forms. One is an outline on a
 * LineRenderer, toggled by open and close handlers attached to SingletonManager. The other is a
 * filled mesh on a runtime-created GameObject, shown while Is_DisPlay_FreeSpaceSOD is set. A
 * background thread polls the same data every 10 ms, converts and triangulates the points, and
 * hands the indices to the mesh coroutine through the triangles field. The spaceData, len and
 * points fields are shared by the thread and both coroutines, and OnApplicationQuit aborts the
 * thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DataSpace;
using UnityEngine;

public class Feature_freespace : MonoBehaviour
{
    
    Thread WorkerthreadCC;
    
    public LineRenderer lineRenderer;
    private FreeSpaceData spaceData;
    
    /// <summary>
    //////////绘制mesh//////////
    /// </summary>
    [Header("绘制mesh")]
    private MeshFilter meshFilter;
    private GameObject meshObject;
    MeshRenderer MR;
    Mesh mesh ;
    public Material meshMat;
    public Camera cam;
    public Vector3[] points;
    public Vector3[] pointstemp;
    /// <summary>
    /// Triangle indices from the worker thread, combined in DrawMesh with points that coroutine
    /// converts itself.
    /// </summary>
    private int[] triangles;
    private int[] trianglestemp;
    private int len;
    
    [Header("FreeSpace障碍物")]
    public FreeSpaceObstacles freeSpaceObstacles;
    public Vector3[] FreeSpaceObstaclesPoints;

    private IEnumerator enumerator;
    void Start()
    {
        enumerator = DrawFreespaceLine();
        WorkerthreadCC = new Thread(GetPointsData);
        WorkerthreadCC.Start();
        // The mesh coroutine is started here directly and is not controlled by the open and close
        // handlers.
        StartCoroutine(DrawMesh());
        SingletonManager.Instance.AttachMethod(OpenFreespaceArea_outline);
        SingletonManager.Instance.AttachMethod(CloseFreespaceArea_outline);
    }

    void OpenFreespaceArea_outline()
    {
        if(enumerator!=null) StopCoroutine(enumerator);
        StartCoroutine(enumerator);
    }
    
    void CloseFreespaceArea_outline()
    {
        StopCoroutine(enumerator);
        lineRenderer.positionCount = 0;
    }
    
    IEnumerator DrawFreespaceLine()
    {
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            if (ManageData.instance._freeSpaceData.freeSpace != null)
            {
                spaceData = ManageData.instance._freeSpaceData;
                len = spaceData.num;
                // Set before the length check, so an empty list clears the outline.
                lineRenderer.positionCount = len;
                if (len > 0)
                {
                    points = new Vector3[len];
                    for (int i = 0; i < len; i++)
                    {
                        // Negates X and Y into the X-Z plane, for example (3, 4) becomes (-3,
                        // 0.01, -4); the 0.01 height sits just above the mesh at 0.
                        points[i] = new Vector3(-1 * spaceData.freeSpace[i].X,
                            0.01f, -1 * spaceData.freeSpace[i].Y);
                    }
                    lineRenderer.SetPositions(points);
                }
            }
        }
    }

    IEnumerator DrawMesh()
    {
        meshObject = new GameObject("MeshGameObject");
        meshFilter = meshObject.AddComponent<MeshFilter>();
        MR = meshObject.AddComponent<MeshRenderer>();
        MR.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        MR.receiveShadows = false;
        meshObject.GetComponent<Renderer>().material = meshMat;
        mesh = new Mesh();
        
        yield return new WaitForSeconds(1);
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            if (ManageData.instance.Is_DisPlay_FreeSpaceSOD)
            {
                meshObject.SetActive(true);
                if (ManageData.instance._freeSpaceData.freeSpace != null)
                {
                    spaceData = ManageData.instance._freeSpaceData;
                    len = spaceData.num;
                    if (len > 0)
                    {
                        points = new Vector3[len];
                        for (int i = 0; i < len; i++)
                        {
                            points[i] = new Vector3(-1 * spaceData.freeSpace[i].X,
                                0, -1 * spaceData.freeSpace[i].Y);
                        }
                        mesh = new Mesh();
                        // Vertices are set before triangles because Unity checks each triangle
                        // index against the current vertex count.
                        mesh.vertices = points;
                        mesh.triangles = triangles;
                        meshFilter.mesh.Clear();
                        meshFilter.mesh = mesh;
                        meshFilter.mesh.RecalculateBounds();
                        meshFilter.mesh.RecalculateNormals();
                        Debug.Log("点位数量:"+ len + "三角化：" +mesh.triangles.Length);
                    }
                    else
                    {
                        // With no points, an empty mesh replaces the old one.
                        mesh = new Mesh();
                        meshFilter.mesh.Clear();
                        meshFilter.mesh = mesh;

                    }
                }
            }
            else
            {
                meshObject.SetActive(false);
            }   
        }
    }
    
    private void HideFreespace()
    {
        lineRenderer.positionCount = 0;
    }

    void GetPointsData()
    {
        while (true)
        {
            // Polls every 10 ms, faster than the 50 ms drawing coroutines.
            Thread.Sleep(10);
            if (ManageData.instance._freeSpaceData.freeSpace != null)
            {
                spaceData = ManageData.instance._freeSpaceData;
                len = spaceData.num;
                if (len > 0)
                {   
                    pointstemp = new Vector3[len];
                    for (int i = 0; i < len; i++)
                    {
                        pointstemp[i] = new Vector3(-1 * spaceData.freeSpace[i].X,
                            0, -1 * spaceData.freeSpace[i].Y);
                    }
                    // Triangulator works on a 2D form of the converted points.
                    trianglestemp = Triangulator.Triangulate(Triangulator.ToVector2(pointstemp));
                }

                // Published even when len is 0, in which case the arrays from the last non-empty
                // pass are published again.
                points = pointstemp;
                triangles = trianglestemp;
            }
        }
    }

    void OnApplicationQuit()
    {
        CloseThread();
    }
    
    public void CloseThread()
    {
        if (WorkerthreadCC != null)
        {
            // Called from OnApplicationQuit, since the polling loop never exits on its own.
            WorkerthreadCC.Abort();
            Debug.Log("关闭freeSpace三角化线程");
        }
    }
}
