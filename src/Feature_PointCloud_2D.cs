/*
 * Shows details for a picked point-cloud point in a popup and draws a screen-space line from that
 * point to a marker image. The popup methods are registered with SingletonManager for callers such
 * as Feature_SelectPointCloud. Each tracking-box callback redraws the line from the point last
 * stored by Show_SelectPointCloud_Popup.
 */
using DataSpace;
using UnityEngine;
using UnityEngine.UI;

public class Feature_PointCloud_2D : MonoBehaviour
{
    public RawImage rawImage_Select_PointCloud_Popup;
    public GameObject pointCloudInfoObj;
    [Header("参考线绘制")]
    public RawImage rawImageLine;
    public Image pointLocation;
    int pointCloudInfoIndex;
    public Camera _cameraTop;
    public Camera _cameraLeft;

    Vector3 worldPos;
    Vector3 screenPos;
    PointCloudV4 pointCloudV4;

    void Start()
    {
        // The line stays hidden until DrawLine first runs.
        rawImageLine.enabled = false;
        rawImage_Select_PointCloud_Popup.gameObject.SetActive(false);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<PointCloudV4>(Show_SelectPointCloud_Popup);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<Vector3>(Set_SelectPointCloud_PopupLocation);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Hide_SelectPointCloud_Popup);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Set_SelectPointCloud_Popup_Postion);

        Feature_TrackIngBoxID.OnCallBackTrackingBox += UpdateReferenceLine;
    }


    /// <summary>
    /// 参考线的绘制
    /// </summary>
    private void UpdateReferenceLine()
    {
        // Data (x, y, z) becomes scene (-x, z, -y), the same axis mapping the obstacle polygon
        // uses.
        worldPos = new Vector3(-1f * pointCloudV4.X, pointCloudV4.Z, -1f * pointCloudV4.Y);
        // Picks the camera that matches the current view, so the projected point agrees with what
        // is on screen.
        if (Singleton<ManageData>.instance.Is_ViewStatus_Top_Left)
        {
            screenPos = _cameraTop.WorldToScreenPoint(worldPos);
        }
        else
        {
            screenPos = _cameraLeft.WorldToScreenPoint(worldPos);
        }

        DrawLine(screenPos, pointLocation.rectTransform.position);
    }
    private void DrawLine(Vector3 a, Vector3 b)
    {
        // Gives the angle in degrees of the vector from b to a; the line is then centred between
        // the two points, sized to their distance and 3 units thick. Example: a at (0, 100) and b
        // at (0, 0) give 90 degrees, a centre of (0, 50) and a size of (100, 3).
        float angle = Mathf.Atan2(a.y - b.y, a.x - b.x) * 180 / Mathf.PI;
        rawImageLine.transform.rotation = Quaternion.Euler(0, 0, angle);
        rawImageLine.transform.position = (a + b) / 2;
        rawImageLine.rectTransform.sizeDelta = new Vector2(Vector2.Distance(a, b), 3);
        rawImageLine.enabled = true;
    }

    /// <summary>
    /// 射线检测点云的显示
    /// </summary>
    /// <param name="cloudV4"></param>
    private void Show_SelectPointCloud_Popup(PointCloudV4 cloudV4)
    {
        pointCloudV4 = cloudV4;
        pointCloudInfoObj.SetActive(true);
        pointCloudInfoObj.GetComponent<json_item_pointCloud_Property>().SelectJsonViewInfo(cloudV4);
    }
    private void Set_SelectPointCloud_Popup_Postion()
    {
        if (Singleton<ManageData>.instance.Is_DisPlay_JsonData)
        {
            // The popup's x is -160 while JSON data is displayed and 60 otherwise; y stays at
            // -450.
            pointCloudInfoObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-160, -450f, 0);
        }
        else
        {
            pointCloudInfoObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(60, -450f, 0);
        }
    }

    private void Hide_SelectPointCloud_Popup()
    {
        pointCloudInfoObj.SetActive(false);
    }

    private void Set_SelectPointCloud_PopupLocation(Vector3 screenPosition)
    {
        // The popup sits 70 units above the picked screen position.
        rawImage_Select_PointCloud_Popup.rectTransform.position = screenPosition + new Vector3(0, 70, 0);//相机射线拾取
    }

    private void OnDestroy()
    {
        Feature_TrackIngBoxID.OnCallBackTrackingBox -= UpdateReferenceLine;
    }
}
