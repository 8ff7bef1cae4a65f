/*
 * Polls shared status on timers and turns it into UI actions by passing method names to
 * SingletonManager.InvokeMethod. Every 2 s the system mode from ManageData is written to Mode,
 * whose setter flags whether it differs from the previous value. Only on such a change does the
 * matching handler in the dictionary run. Every 3 s the heartbeat count is written to
 * HeartcountTemp, whose setter shows the connection popup if the count has not moved since the
 * last poll and hides it otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatemachineLogic : MonoBehaviour
{

    /// <summary>
    /// Starts at -100 so the first poll counts as a change for any other mode and its handler runs
    /// at startup.
    /// </summary>
    int mode = -100;
    public int Mode
    {
        get => mode;
        set {
          if (mode!=value)
              {
                  // 状态已改变，则执行相应操作
                  isSwitch = true;
                Debug.Log("Change Mode ...");
            }
            else
              {
                  isSwitch=false;
              }
            mode= value;
        }

    }
    bool isSwitch = false;

    int heartcountTemp = 0;
    public int HeartcountTemp
    {
        get => heartcountTemp;
        set {
            // A counter that advanced between the 3 s polls hides the popup; an equal value,
            // including 0 at the first poll before any heartbeat, shows it.
            if (heartcountTemp != value)
            {
                SingletonManager.Instance.InvokeMethod("HideConnectServerPopup");
            }
            else
            {
                SingletonManager.Instance.InvokeMethod("ShowConnectServerPopup");
            }
            heartcountTemp= value;
        }
    }
    private Dictionary<int, Action<int>> stateMachineActions;
    private void Awake()
    {
        // Built in Awake so the dictionary exists before Start's first scheduled poll one second
        // later.
        InitActions();
    }
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 45;
        // Running in the background keeps both polls going when the window loses focus.
        Application.runInBackground = true;
        // Each poll first fires after 1 s, then every 2 s for the mode and every 3 s for the
        // heartbeat.
        InvokeRepeating("SystemStatemachineorModeUI", 1, 2f);
        InvokeRepeating("OnHeartCount", 1, 3f);
    }
    private void InitActions()
    {
        stateMachineActions = new Dictionary<int, Action<int>>
        {
            { -2, (mode  => CopyRightMode(mode ))},
            { 0, mode  => InitMode(mode )},
            { 1, mode  =>OnlineMode(mode )},
            { 3, mode  =>OnBackMode(mode )},
            { 4, mode  =>OnRechageMode(mode )},
            // 可以添加其他状态的处理方法
        };
    }
    /// <summary>
    /// 服务状态函数，定时启动刷新对应界面，根据状态切换对应的界面显示
    /// </summary>
    void SystemStatemachineorModeUI()
    {
        Mode = Singleton<ManageData>.instance._sysStatus.mode;
        // Modes without an entry, such as 2, still update Mode and isSwitch but trigger nothing.
        if (isSwitch && stateMachineActions.TryGetValue(Mode, out var action))
            {
                action.Invoke(Mode);
            }

     
    }
    #region 响应状态功能
    void CopyRightMode(int mode)
    {
        SingletonManager.Instance.InvokeMethod("Switch_Page", 4);
        Debug.Log(string.Format("系统状态mode:{0}", mode));
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="mode"></param>
    void InitMode(int mode)
    {
        SingletonManager.Instance.InvokeMethod("ShowVideoInputUI");
        Debug.Log(string.Format("系统状态mode:{0}", mode));
    }
    void OnRechageMode(int mode)
    {
        SingletonManager.Instance.InvokeMethod("Switch_Page", 3);
        SingletonManager.Instance.InvokeMethod("SetViewportRect", -0.333f);
        
        SingletonManager.Instance.InvokeMethod("OpenTrackingBox");
        SingletonManager.Instance.InvokeMethod("Open_ImageFrame");
        Debug.Log(string.Format("系统状态mode:{0}", mode));
    }
    /// <summary>
    /// 在线状态
    /// </summary>
    /// <param name="mode"></param>
    void OnlineMode(int mode)
    {
        SingletonManager.Instance.InvokeMethod("Switch_Page", 2);
        SingletonManager.Instance.InvokeMethod("ShowVideorect");
       
        SingletonManager.Instance.InvokeMethod("SetViewportRect", -0.333f);
        SingletonManager.Instance.InvokeMethod("InitRestOnline2DUI");

        SingletonManager.Instance.InvokeMethod("OpenTrackingBox");
        SingletonManager.Instance.InvokeMethod("Open_ImageFrame");
        // Online and back modes both set the request interval to 0.02 s; the other handlers leave
        // it unchanged.
        Singleton<ManageData>.instance._RequestintervalTime = 0.02f;
        Debug.Log(string.Format("系统状态mode:{0}", mode));
    }
    /// <summary>
    /// 离线状态
    /// </summary>
    /// <param name="mode"></param>
    void OnBackMode(int mode)
    {
        
        SingletonManager.Instance.InvokeMethod("ShowVideoInputUI");

        SingletonManager.Instance.InvokeMethod("SetViewportRect", -0.333f);
        SingletonManager.Instance.InvokeMethod("Open_ImageFrame");

        SingletonManager.Instance.InvokeMethod("OpenTrackingBox");
        Singleton<ManageData>.instance._RequestintervalTime = 0.02f;
        SingletonManager.Instance.InvokeMethod("CarTypeitemEnable");
        Debug.Log(string.Format("系统状态mode:{0}", mode));
    }
    void OnHeartCount()
    {
        HeartcountTemp = Singleton<ManageData>.instance.HeartCount;

    }
    #endregion
}
