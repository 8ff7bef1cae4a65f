/*
 * Lets the user pick two point-cloud points and compare them in two popups pinned to those points
 * on screen. Clicking the compare button turns compare mode on or off, but only while single-frame
 * points are displayed. While the mode is on, each point passed to ShowpointinfoPopup fills slot 0
 * and slot 1 in turn. The tracking-box callback then re-projects the stored points through the top
 * camera to place their popups. HidepointinfoPopup resets the slot counter, hides both popups and
 * ends compare mode.
 */
using System.Collections.Generic;
using DataSpace;
using UnityEngine;
using UnityEngine.UI;

public class FeatureComparePointInfoUI : MonoBehaviour
{
    public Camera _cameraTop;
    public List<RawImage> pointinfoPopups;
    public Button buttonComparePointinfo;
    /// <summary>
    /// Counts points received since compare mode was last reset: -1 means none, 0 means slot 0 is
    /// filled, and 1 or more means both slots have been filled at least once.
    /// </summary>
    int popupCount = -1;
    PointCloudV4[] pointCloudV4s;
    Vector3 worldPos;
    Vector3 screenPos;
    bool isOpenCompare = false;
    void Start()
    {
        pointCloudV4s = new PointCloudV4[2];
        SingletonManager.Instance.AttachMethod<PointCloudV4>(ShowpointinfoPopup);
        SingletonManager.Instance.AttachMethod(HidepointinfoPopup);
        Feature_TrackIngBoxID.OnCallBackTrackingBox += UpdateComparePointPopupUI;
    }

    private void UpdateComparePointPopupUI()
    {
        // With popupCount 0 the loop places popup 0, then returns at i = 1 because 0 < 1, so the
        // empty second slot is never shown.
        if (popupCount > -1)
        {
            for (int i = 0; i < 2; i++)
            {
                if (popupCount < i)
                {
                    return;
                }
                // Point coordinates are mapped into Unity space as (-X, Z, -Y) before projection;
                // a point (1, 2, 3) is placed at (-1, 3, -2).
                worldPos = new Vector3(pointCloudV4s[i].X * -1, pointCloudV4s[i].Z, pointCloudV4s[i].Y * -1);
                screenPos = _cameraTop.WorldToScreenPoint(worldPos);
                pointinfoPopups[i].transform.position = screenPos;
                pointinfoPopups[i].transform.gameObject.SetActive(true);
            }
        }
    }

    private void ShowpointinfoPopup(PointCloudV4 cloudV4)
    {
        if (isOpenCompare)
        {
            popupCount++;
            // Even counts write slot 0 and odd counts write slot 1, so a third pick (count 2)
            // overwrites the first point.
            if (popupCount % 2 == 0)
            {
                pointCloudV4s[0] = cloudV4;
                // 输出点的具体信息
                pointinfoPopups[0].GetComponent<json_item_pointCloud_Property>().SelectJsonViewInfo(cloudV4);
            }
            else
            {
                pointCloudV4s[1] = cloudV4;
                pointinfoPopups[1].GetComponent<json_item_pointCloud_Property>().SelectJsonViewInfo(cloudV4);
            }
        }

    }

    private void HidepointinfoPopup()
    {
        popupCount = -1;
        for (int i = 0; i < 2; i++)
        {
            pointinfoPopups[i].transform.gameObject.SetActive(false);
        }
        // A grey tint on the button marks compare mode as off.
        buttonComparePointinfo.GetComponent<Image>().color = new Color(0.7450980f, 0.7450980f, 0.7450980f);
        isOpenCompare = false;
    }

    // 是否选中关闭比对开关
    public void OnSelectPointCloudCompareInfo()
    {
        // Does nothing unless single-frame points are shown, so compare mode can only be toggled
        // in that view.
        if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
        {
            SingletonManager.Instance.InvokeMethod("OnOpenPointisSelect");
            Singleton<ManageData>.instance.SelectStatus = 4;
            isOpenCompare = !isOpenCompare;
            if (!isOpenCompare)
            {
                HidepointinfoPopup();
            }
            else
            {
                // A blue tint on the button marks compare mode as on.
                buttonComparePointinfo.GetComponent<Image>().color = new Color(0.2470588f, 0.5921569f, 0.9176471f);
            }
        }
    }

    void OnDestroy()
    {
        // Unsubscribes from the static tracking-box event so the event no longer calls into this
        // destroyed component.
        Feature_TrackIngBoxID.OnCallBackTrackingBox -= UpdateComparePointPopupUI;
    }

}
