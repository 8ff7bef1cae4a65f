/*
 * Handles app-level UI actions and the steering-path overlay. Start forces native fullscreen and
 * hooks UpdateSwitchScreen onto the shared update callback; that handler toggles fullscreen on
 * Escape and redraws the path every frame. Mode and page switches go through
 * SingletonManager.InvokeMethod by method name. Onlinemode proceeds only after
 * LocationSystemStatus has stored mode 1 in ManageData. The path drawers read steer_whl_ang from
 * the latest frame data and draw into the two LineRenderers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Net.Sockets;
using System.Diagnostics;
using UnityEngine.UI;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

public class CommonFeature : MonoBehaviour
{
    [Header("方向盘转角轨迹")]
    public LineRenderer lineRenderer;

    public float r = 2f;
    /// <summary>
    /// Reused scratch vector: because Vector3 is a struct, each assignment into the array stores a
    /// copy.
    /// </summary>
    private Vector3 tempV3 = Vector3.zero;

    List<Vector3> trajectorPoints = new List<Vector3>();
    List<Vector3> trajectorPointsTWO = new List<Vector3>();
    private Vector3[] trajectoryPoints;
    private float x;
    private float y;
    private float theta;
    private float dtheta;

    public LineRenderer lineRendererTWO;
    private float currentR;
    private float lastR;

    void Start()
    {
        UnityEngine.Screen.SetResolution(UnityEngine.Screen.currentResolution.width, UnityEngine.Screen.currentResolution.height, true);

        // Removed again in OnDestroy; otherwise the static event would keep referencing
        // this object.
        Feature_UpdateCallBack.OnUpdateCallBack += UpdateSwitchScreen;
    }


    void UpdateSwitchScreen()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Screen.fullScreen)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, fullscreen: true);

            }
            else
            {
                // Escape toggles between native-resolution fullscreen and a 1280x800 window.
                Screen.SetResolution(1280, 800, fullscreen: false);
            }

        }


        Drawtrajectory();
    }


    /// <summary>
    /// 离线测试
    /// </summary>
    public void Rechargemode()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 0);
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page", 3);
        // OpenFile (OpenFileByWin32: the file dialog, then BackData_2D.OnLoadFileData) is reached
        // through a delayed invoke, issued after the popup and page have been switched.
        Invoke("openfile", 0.5f);
    }

    void openfile()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenFile");
    }

    /// <summary>
    /// 在线测试
    /// </summary>
    public void Onlinemode()
    {
        // Does nothing unless LocationSystemStatus last stored mode 1. The calls below then
        // request status 1, show page 2 and the video area, set the viewport rect with -0.333, and
        // reset the online 2D UI.
        if (Singleton<ManageData>.instance._locationSysStatus.mode == 1)   
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestStatus", 1);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page", 2);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ShowVideorect");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("SetViewportRect", -0.333f);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("InitRestOnline2DUI");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenTrackingBox");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Open_ImageFrame");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Hide_SelectPointCloud_Popup");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("HidepointinfoPopup");

        }
    }

    public void RestOnlinemode()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseTrackingBox");
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Close_ImageFrame");
    }


    public void OnBack()
    {
        Invoke("openfile", 0.2f);
    }

    /// <summary>
    /// 切换 在线模式 and 离线模式
    /// 0：notworking 1：online 2：capacity
    /// </summary>
    /// <param name="modeStatus"></param>
    public void LocationSystemStatus(int modeStatus)
    {
        // Replaces the whole SysStatus, so any field other than mode goes back to its default.
        Singleton<ManageData>.instance._locationSysStatus = new()
        {
            mode = modeStatus
        };
        Debug.Log("本地切换状态：" + Singleton<ManageData>.instance._locationSysStatus.mode);
    }

    private void OnDestroy()
    {
        Feature_UpdateCallBack.OnUpdateCallBack -= UpdateSwitchScreen;
    }

    #region 场景切换---页面切换
    //列表点击到图像标注页面
    public void SwitchPage(int index)
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page", index);
    }

    public void SwitchPopup(int index)
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup",index);
    }
    #endregion

    private void Drawtrajectory()
    {
        // The path is rebuilt from scratch on every frame; when the flag is off, the line is
        // emptied once and left empty.
        if (Singleton<ManageData>.instance.Is_Display_DrawtrajectoryPath)
        {
            trajectoryPoints = new Vector3[20];
            x = 0;
            y = 0;
            theta = 0;

            for (int i = 0; i < 20; i++)
            {

                // The same steering angle is added to the heading at every step, so the path bends
                // by a constant amount per segment: 5° gives headings of 5°, 10°, … 100° across
                // the 20 points.
                dtheta = Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang * Mathf.Deg2Rad;
                theta = theta + dtheta;
                // Each point moves r backwards along the heading. With zero steering and r of 2,
                // the path runs straight along -x: the stored x is -5, -7, … -43 after the -3
                // offset, and z stays 0.
                x = x + -1 * r * Mathf.Cos(theta);
                y = y + -1 * r * Mathf.Sin(theta);
                tempV3.x = x * 1 - 3;
                tempV3.y = 0.2f;
                tempV3.z = y;

                trajectoryPoints[i] = tempV3;

                // Only the final pass leaves all 20 entries filled; the earlier passes are
                // overwritten within the same call.
                lineRenderer.positionCount = 20;
                lineRenderer.SetPositions(trajectoryPoints);

            }
        }
        else
        {
            if (lineRenderer.positionCount != 0)
                lineRenderer.positionCount = 0;
        }
    }

    /// <summary>
    /// Starts at the origin heading 180°, then takes 10 steps of 2.5 units, each turning by
    /// steer*0.05 degrees, for 11 points in all; z is stretched tenfold.
    /// </summary>
    private void SimulateMotionPath()
    {
        if (Singleton<ManageData>.instance.Is_Display_DrawtrajectoryPath)
        {
            trajectorPoints.Clear();
            float currentX = 0;
            float currentY = 0;
            trajectorPoints.Add(new Vector3(currentX, 0, currentY));
            float currentAngle = 180;

            for (int i = 0; i < 10; i++)
            {
                float radius = 50f / Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang;
                float angle = Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang * 0.05f;
                float speed = 5f * 0.5f;

                currentAngle = currentAngle + angle;
                currentX = currentX + speed * Mathf.Cos(currentAngle * Mathf.Deg2Rad);
                currentY = currentY + speed * Mathf.Sin(currentAngle * Mathf.Deg2Rad);
                // With zero steering every step keeps heading 180°, so x runs 0, -2.5, … -25 and z
                // stays 0. With 20° of steering, the heading grows by 1° per step.
                trajectorPoints.Add(new Vector3(currentX, 0, currentY * 10));
            }

            lineRenderer.positionCount = trajectorPoints.Count;
            lineRenderer.SetPositions(trajectorPoints.ToArray());
        }
        else
        {
            if (lineRenderer.positionCount != 0)
                lineRenderer.positionCount = 0;
        }

    }

    /// <summary>
    /// Draws a steering circle on lineRendererTWO with radius 3/tan(angle), centred at (0,0,-r). A
    /// 45° angle gives radius 3 centred at z -3, and a negative angle moves the centre to the other
    /// side.
    /// </summary>
    void DrawtrajectoryPath()
    {

        try
        {
            if (Singleton<ManageData>.instance.Is_Display_DrawtrajectoryPath)
            {
                lastR = currentR;

                // Zero steering is skipped because tan(0) would make the radius infinite; in that
                // case the previously drawn circle stays in place.
                if ((Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang > 0) || (Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang < 0))
                {
                    float r = 3 / Mathf.Tan(Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang * Mathf.Deg2Rad);
                    Vector3 position = new Vector3(0, 0, -1 * r);

                    // 圆上每个点与它左右相差2.8125度(360/128)
                    trajectorPointsTWO.Clear();
                    // 127 points spaced 2.8125° apart span 0° to 354.375°, one step short of a
                    // full circle.
                    for (int i = 0; i < 127; i++)
                    {
                        float angle = 2.8125f;
                        float x = r * Mathf.Cos(i * angle * Mathf.Deg2Rad);
                        float y = r * Mathf.Sin(i * angle * Mathf.Deg2Rad);

                        trajectorPointsTWO.Add(new Vector3(x, 0.15f, y) + position);
                    }
                    lineRendererTWO.positionCount = trajectorPointsTWO.Count;
                    lineRendererTWO.SetPositions(trajectorPointsTWO.ToArray());
                }

            }
            else
            {
                lineRendererTWO.positionCount = 0;
            }

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

    }
}
