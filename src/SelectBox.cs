/*
 * Lets the user drag a selection rectangle with the left mouse button while ManageData reports
 * View3D_2D == 2 and SelectStatus == 2. A press records the world and canvas points, shows the UI
 * image and resets the 3D box. A drag resizes the image, and a release sizes the box from the two
 * world points. If the drag was wider than one canvas unit, the release counts the selected points
 * 0.1 s later and publishes the region. Counting keeps points of the current DataFrame that pass
 * every ManageData filter and lie inside the box collider, and stores them in _pointCloudV4Select.
 * The handler runs from the Feature_UpdateCallBack event, which is subscribed in Start and
 * unsubscribed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DataSpace;
using Seting.pointcloud;

public class SelectBox : MonoBehaviour
{
    public Camera _Camera;
    public Canvas _Canvas;
    public Image _Image;

    [Header("绘制屏幕选择2D框。")]
    private Boolean IsDrawRectangle;
    private Vector2 oneVector2D;
    /// <summary>
    /// Press and current mouse points in canvas-local coordinates, used to place and size the 2D
    /// image.
    /// </summary>
    private Vector2 twoVector2D;

    [Header("世界坐标系中，的参考点对象。")]
    private Vector3 oneVector3D;
    [Header("世界坐标系中，的参考点对象。")]
    private Vector3 twoVector3D;

    //选择范围的标志物体。
    public GameObject TagOBJ_one;
    public GameObject TagOBJ_two;
    public GameObject BoundsOBJ;

    [Header("显示框选的点云数量")]
    public Text Select_RectanglePointCount;

    /// <summary>
    /// Width and height of the 2D rectangle in canvas units; the release step checks the width.
    /// </summary>
    private float w, h;
    private bool isxyz, isotherAttribute, ispeak, ismotionstatus, isbandwidthMode, issensorID,isdpl;

    void Start()
    {
        Feature_UpdateCallBack.OnUpdateCallBack += UpdateSelectBox;
    }

    void UpdateSelectBox()
    {
        if (ManageData.instance.View3D_2D == 2 && ManageData.instance.SelectStatus == 2)
        {
            // A press over a UI element does not start a selection.
            if ((!EventSystem.current.IsPointerOverGameObject()) && (Input.GetMouseButtonDown(0)))
            {
                //开始绘制2D框
                IsDrawRectangle = true;
                //通过相机和射线来获取绘制的范围物体坐标。
                oneVector3D = MousePosToWorldPos();
                TagOBJ_one.transform.position = oneVector3D;

                oneVector2D = MousePosToUIpos();
                InitRectangle2D3D();
            }

            if (Input.GetMouseButtonUp(0))
            {
                IsDrawRectangle = false;
                //通过相机和射线来获取绘制的范围物体坐标。
                twoVector3D = MousePosToWorldPos();
                TagOBJ_two.transform.position = twoVector3D;
                //绘制3D范围选择框。
                DrawBounds();

                // w still holds the width from the last drag frame. If the press landed on UI, no
                // drag happened and w stays 0, so nothing is selected.
                if (w > 1)
                {
                    
                    // Invoke by name reaches the parameterless MatchSelectPoint, which runs 0.1 s
                    // after DrawBounds has sized the box.
                    Invoke("MatchSelectPoint", 0.1f);
                    Debug.Log("UP Start Select Point ");
                    SendSelectionRegionData();
                }
            }


            if (IsDrawRectangle)
            {
                twoVector2D = MousePosToUIpos();

                h = (Mathf.Abs(oneVector2D.y - twoVector2D.y));
                w = (Mathf.Abs(oneVector2D.x - twoVector2D.x));

                // Centres the image between the two points and sizes it by their absolute
                // differences.
                _Image.rectTransform.localPosition = (oneVector2D + twoVector2D) / 2;
                _Image.rectTransform.sizeDelta = new Vector2(w, h);
            }
        }else
        {
            // Outside selection mode the count label is cleared.
            Select_RectanglePointCount.text = "";
        }
    }

    /// <summary>
    /// Packs the two corners by negating world x and z into x and y. This undoes the mapping in
    /// CountPointData, where world x = -X and world z = -Y. The region is stored in ManageData and
    /// then shown by calling ShowSelectionRegionData by name.
    /// </summary>
    private void SendSelectionRegionData()
    {
        UdpHeaderStr udpheaderstr = default(UdpHeaderStr);
        udpheaderstr.radar_frame = (uint)ManageData.instance._responseFramesData.dataFrame.radarID;

        PointsCoordStr[] tempcoord = new PointsCoordStr[2];
        tempcoord[0].x = oneVector3D.x * (-1);
        tempcoord[0].y = oneVector3D.z * (-1);
        tempcoord[1].x = twoVector3D.x * (-1);
        tempcoord[1].y = twoVector3D.z * (-1);

        UdpDataStr udpdataStr = default(UdpDataStr);
        udpdataStr.baselink_pnts_coord = tempcoord;

        UdpPkInfoInputStr_RegionData udppkinfo_reginondata = default(UdpPkInfoInputStr_RegionData);
        udppkinfo_reginondata.header = udpheaderstr;
        udppkinfo_reginondata.data = udpdataStr;

        ManageData.instance._udpPkInfo_RegionData = udppkinfo_reginondata;

        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ShowSelectionRegionData");
    }

    //获取鼠标在UI的坐标。
    Vector2 MousePosToUIpos()
    {
        Vector2 v2 = Vector2.one;
        //RectTransformUtility:测试(ScreenPointToLocalPointInRectangle)从一个屏幕坐标到一个在一个矩形Transform中的坐标。
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_Canvas.transform as RectTransform, Input.mousePosition, _Canvas.worldCamera, out v2);
        return v2;
    }

    // 获取鼠标坐标在世界坐标系中的坐标。
    Vector3 MousePosToWorldPos()
    {
        // The camera height is used as the depth, so for a camera looking straight down the point
        // lands near y = 0.
        float distance = _Camera.transform.position.y;

        Vector3 worldPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
        return _Camera.ScreenToWorldPoint(worldPos);
    }

    //画Bounds框
    void DrawBounds()
    {
        // The footprint comes from the two corners' x and z, and the fixed height of 100 makes the
        // box cover a wide range of point heights.
        float xSize = Mathf.Abs(oneVector3D.x - twoVector3D.x);
        float zSize = Mathf.Abs(oneVector3D.z - twoVector3D.z);
        float ySize = 100f;
        BoundsOBJ.transform.localPosition = (oneVector3D + twoVector3D) / 2;

        BoundsOBJ.transform.localScale = new Vector3(xSize, ySize, zSize);
    }


    // 是否再框选范围之内 ==》筛选范围之内的点
    private bool IsRectangle(Vector3 v3)
    {
        bool inside = false;
        // Tests against the collider's world-space axis-aligned bounds.
        if (BoundsOBJ.GetComponent<BoxCollider>().bounds.Contains(v3))
        {
            inside = true;
        }
        else
        {
            inside = false;
        }
        return inside;
    }
    // 返回在选择器范围里的 点集合
    private List<Vector3> MatchSelectPoint(List<Vector3> v3s)
    {
        List<Vector3> tempresult = new List<Vector3>();
        int count = v3s.Count;
        for (int i = 0; i < count; i++)
        {
            if (IsRectangle(v3s[i]) == true)
            {
                tempresult.Add(v3s[i]);
            }
        }
        return tempresult;
    }

    // 返回选择器范围以内的 点数量
    private int MatchSelectPoint()
    {
        int out_pointnum = 0;
        ManageData.instance._pointCloudV4Select.Clear();
        DataFrame tempData = ManageData.instance._responseFramesData.dataFrame;
        int pointnum = tempData.pointcloudlength;
        //判断设置筛选数据？

        if (ManageData.instance.Is_DisPlay_Cloud)
        {
            for (int i = 0; i < pointnum; i++)
            {
                isxyz = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i], ManageData.instance.pointcloud_X_min, ManageData.instance.pointcloud_X_max,
                 ManageData.instance.pointcloud_Y_min, ManageData.instance.pointcloud_Y_max,
                 ManageData.instance.pointcloud_Z_min, ManageData.instance.pointcloud_Z_max);
                isotherAttribute = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i], ManageData.instance.pointcloud_rng_m_min, ManageData.instance.pointcloud_rng_max,
                    ManageData.instance.pointcloud_azi_deg_min, ManageData.instance.pointcloud_azi_deg_max,
                    ManageData.instance.pointcloud_ele_deg_min, ManageData.instance.pointcloud_ele_deg_max,
                    ManageData.instance.pointcloud_SNR_dB_min, ManageData.instance.pointcloud_SNR_dB_max,
                    ManageData.instance.pointcloud_RCS_dBsm_min, ManageData.instance.pointcloud_RCS_dBsm_max);
                isdpl = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i],
                    ManageData.instance.pointcloud_dpl_raw_mps_min, ManageData.instance.pointcloud_dpl_raw_mps_max,
                    ManageData.instance.pointcloud_dpl_unambi_mps_min, ManageData.instance.pointcloud_dpl_unambi_mps_max);
                ispeak = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i], ManageData.instance.pointcloud_Is_peak);
                ismotionstatus = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i],
                    ManageData.instance.pointcloud_motion_status_1, ManageData.instance.pointcloud_motion_status_2,
                    ManageData.instance.pointcloud_motion_status_3);
                isbandwidthMode = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i],
                    ManageData.instance.pointcloud_bandwidth_mode_1, ManageData.instance.pointcloud_bandwidth_mode_2);
                issensorID = SetingPointCloudV4.ShowldDisplay(tempData.pointClouds[i],
                    ManageData.instance.pointcloud_sensorDevice_0, ManageData.instance.pointcloud_sensorDevice_1,
                    ManageData.instance.pointcloud_sensorDevice_2, ManageData.instance.pointcloud_sensorDevice_3,
                    ManageData.instance.pointcloud_sensorDevice_4, ManageData.instance.pointcloud_sensorDevice_5);

                // A point is counted only if all seven filters pass.
                if (isxyz && isotherAttribute && ispeak && ismotionstatus && isbandwidthMode && issensorID && isdpl)
                {
                    CountPointData(tempData, i);
                }
            }
        }

        Debug.Log("点云data数量：" + ManageData.instance._pointCloudV4Select.Count.ToString());
        Select_RectanglePointCount.text = "Select: " + ManageData.instance._pointCloudV4Select.Count.ToString();
        HideRectangle2D3D();
        return out_pointnum;
    }

    private void CountPointData(DataFrame dataFrame, int i)
    {
        // Maps radar (X, Y, Z) to world (-X, Z, -Y); for example, X = 2, Y = 3, Z = 1 gives (-2,
        // 1, -3).
        if (IsRectangle(new Vector3(-1 * dataFrame.pointClouds[i].X, 1 * dataFrame.pointClouds[i].Z, -1 * dataFrame.pointClouds[i].Y)) == true)
        {
            ManageData.instance._pointCloudV4Select.Add(dataFrame.pointClouds[i]);
        }
    }

    // 2D\3d 初始化框
    private void InitRectangle2D3D()
    {
        _Image.gameObject.SetActive(true);
        // Resets the box to a unit cube at the origin so no size from an earlier drag remains
        // while the user drags.
        BoundsOBJ.transform.localPosition = new Vector3(0, 0, 0);
        BoundsOBJ.transform.localScale = new Vector3(1, 1, 1);
        BoundsOBJ.SetActive(true);
    }
    // 2D\3d 隐藏框。
    private void HideRectangle2D3D()
    {
        _Image.gameObject.SetActive(false);
        BoundsOBJ.SetActive(false);
        // Zeroing w means the next release selects nothing unless a new drag widens the rectangle
        // past one unit again.
        w = 0;
        h = 0;
    }
    private void OnDestroy()
    {
        Feature_UpdateCallBack.OnUpdateCallBack -= UpdateSelectBox;
    }
}
