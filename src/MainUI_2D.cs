/*
 * Drives the main screen: one page visible at a time, one popup at a time, a video area and a
 * server-connection popup, plus title buttons that toggle perception features. Start hides the
 * video area, shows page 0 and hands its switching methods to SingletonManager's AttachMethod.
 * Each feature button flips its own flag, recolours its label and sends the matching start or
 * close Command through InvokeMethod under the name RequestFeatureCommand; some buttons also
 * invoke a track-box switch. The flags live only here and start false, so the first click on any
 * button sends START.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
class MainUI_2D : MonoBehaviour
{
    [Header("所有页面")]
    public List<RectTransform> rectTransforms = new List<RectTransform>();



    /// <summary>
    /// Starts at -1, which is no page, so the first Switch_Page(0) always counts as a change.
    /// </summary>
    private int switchID = -1;
    /// <summary>
    /// Assigning records whether the new id differs from the previous one; Switch_Page reads that
    /// flag right after assigning.
    /// </summary>
    public int SwitchID { get => switchID; set {
        if (switchID != value)
            {
                UI_IDisSwitch = true;
            }
            else {
                UI_IDisSwitch = false;
            }
            switchID = value;
        }
    }

    [Header("video 页面")]
    public RectTransform videorect;
    public RectTransform videorectBack;
    /// <summary>
    /// Written only by the SwitchID setter; true when the last assigned page id differed.
    /// </summary>
    bool UI_IDisSwitch = false;


    [Header("所有弹窗")]
    public List<RectTransform> allpopup = new List<RectTransform>();



    [Header("Capture状态")]
    [Header("title")]
    public Button button_LoadDLL;
    bool is_loaddll;

    public Button button_LoadDLLComp;
    bool is_loadcomp;

    public Button button_LoadBaseDll;
    bool is_basedll;
  
    public Button button_Load_Collect;
    bool is_collect;

    public Button button_Load_Ghost;
    bool is_ghost;


    public Button button_ShowLaneLine;
    bool is_showLaneLine;



    [Header("Server连弹窗")]
    public GameObject RectTransformServerPopup;


   

    // Start is called before the first frame update
    void Start()
    {

       // Hidden before page 0 is shown, so the video area stays off until ShowVideorect is called.
       HideVideorect();
        Switch_Page(0);     
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(Switch_Page);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowVideorect);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(HideVideorect);



        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(Switch_Popup);

      
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowConnectServerPopup);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(HideConnectServerPopup);

    }
    public void Switch_Page(int index)
    {

        SwitchID = index;
       
        // Re-selecting the current page skips the loop and leaves every page as it is.
        if (UI_IDisSwitch) {

            // Activates only the page at the index and deactivates the rest; null entries are
            // skipped, and an index outside the list hides every page.
            for (int i = rectTransforms.Count, j = 0; j < i; ++j)
            {
               
                if (j == SwitchID)
                {
                 

                    if (rectTransforms[j] != null) { rectTransforms[SwitchID].gameObject.SetActive(true); }
                }
                else
                {
                 
                    if (rectTransforms[j] != null) { rectTransforms[j].gameObject.SetActive(false); }
                }
            }
        }
    }
    /// <summary>
    /// Unlike Switch_Page this always runs, so -1 or any out-of-range index closes all popups.
    /// </summary>
    public void Switch_Popup(int index)
    {

      
       
       
            for (int i = allpopup.Count, j = 0; j < i; ++j)
            {

                if (index == j)
                {


                    if (allpopup[j] != null) { allpopup[j].gameObject.SetActive(true); }
                }
                else
                {

                    if (allpopup[j] != null) { allpopup[j].gameObject.SetActive(false); }
                }
            }
        
    }
    void ShowVideorect() { 
        videorect.gameObject.SetActive(true); 
        videorectBack.gameObject.SetActive(true);
    }
    void HideVideorect() { 
        videorect.gameObject.SetActive(false);
        videorectBack.gameObject.SetActive(false);
    }

    void ShowConnectServerPopup() {
        // Visibility follows ManageData's Is_Display_NetWorkServerConnect flag, so this call can
        // also close the popup.
        if (Singleton<ManageData>.instance.Is_Display_NetWorkServerConnect)
        {
            RectTransformServerPopup.SetActive(true);
        }
        else {
            RectTransformServerPopup.SetActive(false);
        }
    
    }
    void HideConnectServerPopup()
    {
        RectTransformServerPopup.SetActive(false);

    }

    /// <summary>
    /// Detection toggle: the first click sends MLDETECT_START, the next MLDETECT_CLOSE.
    /// </summary>
    public void LoadDll()
    {
        is_loaddll = !is_loaddll;
        if (is_loaddll)
        {

            // RGB (0, 156, 52) green marks on; RGB (100, 100, 100) grey marks off, the same in
            // every toggle below.
            button_LoadDLL.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.MLDETECT_START);

        }
        else
        {

            button_LoadDLL.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.MLDETECT_CLOSE);

        }
        
    
        // Runs after both branches, so this switch is invoked on every click, on or off.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchDllTrackBox");
    }
    /// <summary>
    /// Tracker toggle; unlike detection it invokes no track-box switch.
    /// </summary>
    public void LoadDllCOMP()
    {
        is_loadcomp = !is_loadcomp;
        if (is_loadcomp)
        {
            button_LoadDLLComp.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.TRACKER_START);

        }
        else
        {
            button_LoadDLLComp.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.TRACKER_CLOSE);

        }
        
        
    
    }
    public void LoadBaseDll()
    {
        is_basedll = !is_basedll;
        if (is_basedll)
        {
            button_LoadBaseDll.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.MLBASEDETECT_START);

        }
        else
        {
            button_LoadBaseDll.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.MLBASEDETECT_CLOSE);

        }
        
        // Invoked on every click, whichever command was sent.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchBaseDLLTrackBox");

    }
    /// <summary>
    /// Collection toggle sends only the command, with no further invocation.
    /// </summary>
    public void Load_Collect()
    {
   
        is_collect = !is_collect;
        if (is_collect)
        {
            button_Load_Collect.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.COLLECTOR_START);

        }
        else
        {
            button_Load_Collect.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.COLLECTOR_CLOSE);

        }
        
    }
    public void Load_Ghost()
    {
        is_ghost = !is_ghost;
        if (is_ghost)
        {
            button_Load_Ghost.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.GHOST_START);
        }
        else
        {
            button_Load_Ghost.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.GHOST_CLOSE);
        }
        // As in LoadDll, invoked after both branches.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchGhostTrackBox");
    }

    /// <summary>
    /// Besides the command, opens or closes the local lane-line display through OpenFeatureLaneline
    /// or CloseFeatureLaneline.
    /// </summary>
    public void ShowLaneLine()
    {
        is_showLaneLine = !is_showLaneLine;
        if (is_showLaneLine)
        {
            button_ShowLaneLine.GetComponentInChildren<Text>().color = new Color(0, 156f / 255, 52f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.LANELINEINFO_START);
            UnityEngine.Debug.Log("开启车道线Laneline显示");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenFeatureLaneline");

        }
        else
        {
            button_ShowLaneLine.GetComponentInChildren<Text>().color = new Color(100f / 255, 100f / 255, 100f / 255);
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestFeatureCommand", (int)Command.LANELINEINFO_CLOSE);
            UnityEngine.Debug.Log("关闭车道线Laneline显示");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseFeatureLaneline");
        }

    }
    public void LoadBrowserIP()
    {

        // Passes the path of the IP entry under StreamingAssets to Process.Start, which has the
        // system open it.
        Process.Start(UnityEngine.Application.streamingAssetsPath + "/IP");
    }







}
