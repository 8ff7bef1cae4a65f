/*
 * Shows one obstacle polygon: an outline on a LineRenderer, point transforms moved onto its
 * vertices, a center transform and an optional ID label. ShowfreespaceObstaclePoly writes all of
 * these and activates the object. HideObstaclePoly moves the points and center back to the origin
 * but leaves the object active. Label orientation and size follow ManageData.ViewDistanceStatus.
 */
using DataSpace;
using LitJson;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class FreeSpaceObstaclePoly_Property : MonoBehaviour
{
    public GameObject PolyObJ;
    public List<Transform> AllPolyOBJPoint = new List<Transform>();
    /// <summary>
    /// Copy of the last vertex list, cleared and rebuilt on each show call.
    /// </summary>
    public List<Vector3> tempv3 =new List<Vector3>();
    public Transform centerPoint;
    public Vector3 centerv3;
    /// <summary>
    /// Offset that lifts the ID label 1.6 units above the polygon center.
    /// </summary>
    private Vector3 tempCarcenter = new Vector3(0, 1.6f, 0);
    public int numtemp;
    public int OBJID;
    public TextMesh text_OBJID;
    public GameObject meshOBj;
    private Camera _camera;


    [Header("line")]
    public LineRenderer _lineRenderer;

    void Start()
    {
        
    }

    /// <summary>
    /// 显示障碍物
    /// </summary>
    /// <param name="allPolyVectors"></param>
    /// <param name="center"></param>
    /// <param name="num"></param>
    /// <param name="objid"></param>
    public void ShowfreespaceObstaclePoly(List<Vector3> allPolyVectors, Vector3 center, int num,int objid)
    {
        OBJID = objid;

        // The label is cleared first, then set again below according to the ID flag.
        text_OBJID.text = "";
        tempv3.Clear();


        _lineRenderer.positionCount = allPolyVectors.Count;
        for (int k = 0; k < allPolyVectors.Count; k++)
        {
            _lineRenderer.SetPosition(k, allPolyVectors[k]);
            tempv3.Add(allPolyVectors[k]);

            
        }

        numtemp = num;
        centerv3 = center;

        PolyObJ.transform.position = center;
        centerPoint.position = center;

        int pointcount = allPolyVectors.Count;
        // Slots past the vertex count get the first vertex, so surplus point transforms collapse
        // onto it instead of keeping old positions. This expects at most 34 vertices and at least
        // 34 entries in AllPolyOBJPoint. For example, 20 vertices fill slots 0..19, and vertex 0
        // is copied into slots 20..33. With no vertices, the point transforms are left untouched.
        if (pointcount > 0)
        {
            for (int i = 0; i < pointcount; i++)
            {
                AllPolyOBJPoint[i].position = allPolyVectors[i];
            }
            for (int i = pointcount; i < 34; i++)
            {
                AllPolyOBJPoint[i].position = allPolyVectors[0];
            }
        }

        text_OBJID.transform.position = center+ tempCarcenter;
        if (Singleton<ManageData>.instance.Is_freespaceObstaclePoly_objID)
        {
            text_OBJID.text = objid.ToString();

            SetID_textScale(Singleton<ManageData>.instance.ViewDistanceStatus);
        }
        else
        {
            text_OBJID.text = "";
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Statuses 0 and 1 lay the label flat at scale 1.5. Status 2 turns it along the main camera's
    /// forward direction. Statuses 50, 100, 200, 300 and 400 lay it flat at scales 3, 4, 6, 8 and
    /// 10. Any other status leaves rotation and scale unchanged.
    /// </summary>
    private void SetID_textScale(int viewstatus)
    {
        _camera = Camera.main; // 获取主相机
        switch (viewstatus)
        {
            case 0:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                break;
            case 1:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                break;
            case 2:
                if (_camera != null)
                {
                    // 让text_OBJID始终朝向摄像机
                    text_OBJID.transform.rotation = Quaternion.LookRotation(_camera.transform.forward);
                }
                text_OBJID.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                break;
            case 50:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(3f, 3f, 3f);
                break;

            case 100:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(4f, 4f, 4f);
                break;

            case 200:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(6f, 6f, 6f);
                break;

            case 300:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(8f, 8f, 8f);
                break;

            case 400:
                text_OBJID.transform.localEulerAngles = new Vector3(90, -90, 0);
                text_OBJID.transform.localScale = new Vector3(10f, 10f, 10f);
                break;
        }
    }

    /// <summary>
    /// Only positions are reset. The outline, label and active state keep their last values.
    /// </summary>
    public void HideObstaclePoly()
    {
        for (int i = 0; i < AllPolyOBJPoint.Count; i++)
        {
            AllPolyOBJPoint[i].position = new Vector3(0, 0, 0);
        }
        centerPoint.position = new Vector3(0, 0, 0);
    }
}
