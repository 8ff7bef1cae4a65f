/*
 * Switches between five data panels and keeps the visible one up to date. The panels are collected
 * in a fixed order: point, tracking box, radar action error, packet count and point select. That
 * order is the index used by SwitchJsonUI, by the dropdown and by callers of SetSwitchJsonUI. A
 * coroutine waits one second, then every half second refreshes whichever panels are active in the
 * hierarchy. For list panels it updates each row from the index stored in the row's name. For the
 * radar error and packet count panels it invokes named handlers through SingletonManager.
 * Open_JsonView and Close_JsonView resume and pause that refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Feature_JsonView_Two : MonoBehaviour
{
    [Header("Point")]
    public RectTransform rectTransform_Point;
    [Header("TrackingBox")]
    public RectTransform rectTransform_TrackingBox;
    [Header("RadarActionerror")]
    public RectTransform rectTransform_RadarActionerror;
    [Header("Panel_PacketCount")]
    public RectTransform rectTransform_PacketCount;
    [Header("Panel_point_Select")]
    public RectTransform rectTransform_Point_Select;
    [Header("Dropdown_DataType")]
    public Dropdown dropdown_DataType;
    /// <summary>
    /// Indices 0–4 follow the Add order in Start; only indices 0–3 are reachable from the dropdown.
    /// </summary>
    List<RectTransform> AllJsonUIs = new List<RectTransform>();
    /// <summary>
    /// Holds the single refresh iterator, so stopping and restarting it resumes the same loop
    /// rather than creating a new one.
    /// </summary>
    IEnumerator enumerator;

    void Start()
    {
        enumerator = ShowJsonData();
        // The coroutine's first real check comes after a one-second wait, so the panels are
        // collected into AllJsonUIs in the meantime.
        StartCoroutine(enumerator);
        AllJsonUIs.Add(rectTransform_Point);
        AllJsonUIs.Add(rectTransform_TrackingBox);
        AllJsonUIs.Add(rectTransform_RadarActionerror);
        AllJsonUIs.Add(rectTransform_PacketCount);
        AllJsonUIs.Add(rectTransform_Point_Select);
        // Registering SetSwitchJsonUI lets other code select any panel, including index 4 (point
        // select), which the dropdown cannot reach.
        SingletonManager.Instance.AttachMethod<int>(SetSwitchJsonUI);
        dropdown_DataType.onValueChanged.RemoveAllListeners();
        dropdown_DataType.onValueChanged.AddListener((value) =>
        {
            // Dropdown options 0–3 map straight to panel indices; any other value leaves the
            // panels unchanged.
            switch (value)
            {
                case 0:
                    SetSwitchJsonUI(0);
                    break;
                case 1:
                    SetSwitchJsonUI(1);
                    break;
                case 2:
                    SetSwitchJsonUI(2);
                    break;
                case 3:
                    SetSwitchJsonUI(3);
                    break;
                default:
                    break;
            }
        });
        SingletonManager.Instance.AttachMethod(Open_JsonView);
        SingletonManager.Instance.AttachMethod(Close_JsonView);

    }

    private void Open_JsonView()
    {
        // Stopping first keeps the same iterator from running twice when the view is opened while
        // it is already running.
        if(enumerator!=null)
        StopCoroutine(enumerator);
        StartCoroutine(enumerator);
        Debug.Log("开启Data列表");
    }

    private void Close_JsonView()
    {
        StopCoroutine(enumerator);
        Debug.Log("关闭Data列表");
    }

    IEnumerator ShowJsonData()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (rectTransform_Point.gameObject.activeInHierarchy)
            {
                //contents ui的父物体
                RectTransform contents = rectTransform_Point.GetComponent<LoopVerticalScrollRect>().content;
                // The loop scroll view reuses a small number of row objects, so this visits only
                // the rows that currently exist, not every data item.
                int childCount = contents.childCount;//获取当前content的物体数量、少量的子物体x数据
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        //将index属性赋值进Text
                        int value;
                        // Row objects carry their data index as their name; a name that does not
                        // parse as an integer yields 0, so that row shows item 0.
                        int.TryParse(contents.GetChild(i).name, out value);
                        contents.GetChild(i).GetComponent<JsonViewExtend>().JsonViewInfo(value);
                    }
                }
            }
            if (rectTransform_TrackingBox.gameObject.activeInHierarchy)
            {
                //contents ui的父物体
                RectTransform contents = rectTransform_TrackingBox.GetComponent<LoopVerticalScrollRect>().content;
                int childCount = contents.childCount;//获取当前content的物体数量、少量的子物体x数据
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        //将index属性赋值进Text
                        int value;
                        int.TryParse(contents.GetChild(i).name, out value);
                        contents.GetChild(i).GetComponent<JsonViewExtend>().JsonViewInfo(value);
                    }
                }
            }
            if (rectTransform_RadarActionerror.gameObject.activeInHierarchy)
            {
                // These panels are not lists, so refreshing them is handed to the handler
                // registered under this name.
                SingletonManager.Instance.InvokeMethod("ShowRadarActionerror");

            }
            if (rectTransform_PacketCount.gameObject.activeInHierarchy)
            {
                SingletonManager.Instance.InvokeMethod("ShowPacketCount");

            }
            if (rectTransform_Point_Select.gameObject.activeInHierarchy)
            {
                //contents ui的父物体
                RectTransform contents = rectTransform_Point_Select.GetComponent<LoopVerticalScrollRect>().content;
                int childCount = contents.childCount;//获取当前content的物体数量、少量的子物体x数据
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        //将index属性赋值进Text
                        int value;
                        int.TryParse(contents.GetChild(i).name, out value);
                        contents.GetChild(i).GetComponent<JsonViewExtend>().JsonViewInfo(value);
                    }
                }
            }
        }
    }

    public void SetSwitchJsonUI(int indexID)
    {
        SwitchJsonUI(indexID);
    }

    void SwitchJsonUI(int index)
    {
        // Exactly the panel at index is activated and all others are deactivated; an index outside
        // 0–4 hides every panel, and null entries are skipped.
        int tempCount = AllJsonUIs.Count;
        for (int i = 0; i < tempCount; i++)
        {
            if (index == i)
            {
                if (AllJsonUIs[i] != null)
                {
                    AllJsonUIs[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (AllJsonUIs[i] != null)
                {
                    AllJsonUIs[i].gameObject.SetActive(false);
                }
            }
        }
    }

}
