/*
 * Drives the playback control panel of a 2D view. It turns button, slider, dropdown, input-field
 * and keyboard input into writes on the shared ManageData singleton (_BackStatus, _StartFrameID,
 * _StepValue and display flags), followed by string-named calls through SingletonManager such as
 * "RequestPlayBackStatus". On every even frame, Update copies the current DataFrame and radar
 * system data from ManageData into the UI texts. Start wires the listeners and registers several
 * methods with SingletonManager so they can be invoked by name. The isplay flag picks the play or
 * pause icon, and isSliderSwitch stops Update from moving the frame slider while the user seeks.
 */
using DataSpace;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SingletonManager;
using RDS;

/// <summary>
/// The inspector references are used without null checks, except backUI_toggle and the two back-UI
/// buttons, so the others must be assigned in the scene before Start runs.
/// </summary>
public class BackData_2D : MonoBehaviour
{
    public Text text_NaNError;
    [Header("初始化选择的Button")]
    public Button initButton;
    [Header("上一帧")]
    public Button button_F;
    [Header("下一帧")]
    public Button button_B;
    [Header("重置")]
    public Button button_Rest;
    [Header("播放")]
    public Button button_play;
    public Sprite buttonPlayImage;
    public Sprite buttonPauseImage;
    [Header("显示当前帧和缓存帧")]
    public Text frames;
    public Text framesCach;
    /// <summary>
    /// Mirrors whether playback is running. PlayBackData toggles it, while seeking, stepping, reset
    /// and InitRestBack_2DUI force it false. Update copies it into ManageData._isPlayBackData every
    /// frame, so a change here is published within one frame.
    /// </summary>
    private bool isplay = false;
    [Header("滑动选择UI")]
    public Slider sliderSelect;
    public Text _textProgressPercentage;
    [Header("回放缓存百分比")]
    public Slider slider_percentage;
    [Header("车速")]
    public Text Vel_speed;
    [Header("Yaw 角度")]
    public Text Vel_yaw;
    [Header("点云数量")]
    public Text pointCloud_text;
    [Header("RadarTrack数量")]
    public Text text_RadarTrack_Count;
    [Header("时间戳")]
    public Text Text_timestamp;
    [Header("Im_flag")]
    public Text Text_Im_flag;
    [Header("radarID")]
    public Text radarID_text;
    public Text text_acceleration;
    public Text text_mountPosSource;
    [Header("Trackbox_info")]
    public Text SelectTrackBox_text;
    public GameObject SelectTrackBoxOBJ;
    [Header("input frame")]
    public InputField inputField_SlectFrame;
    [Header("log text")]
    public Text text_frameData;
    [Header("速度显示")]
    public Text text_speed;
    public Image image_speed;
    public RawImage steering_wheel_image;
    public GameObject showSpeedTag;
    [Header("方向盘ico")]
    public Image image_steering;
    [Header("3D视图列表")]
    public List<GameObject> All_LOG_List;
    /// <summary>
    /// While true, Update stops writing the current frame id into sliderSelect and stops resetting
    /// its range, so a drag is not overwritten. OnPointerdown sets it and OnPointerUpSliderStatus
    /// clears it after a delay.
    /// </summary>
    private bool isSliderSwitch = false;
    /// <summary>
    /// Both view toggles start true, matching the panels ShowAllList_info turns on in Start. The
    /// first click of each button flips its flag to false and hides the related panel.
    /// </summary>
    private bool isShowDataType = true;
    private bool isShowCamera = true;

    /// <summary>
    /// When true, Update blanks the vehicle and frame text fields after refreshing them, so they
    /// stay empty until Ctrl+C toggles this back and the next even frame refills them. isSystemInfo
    /// does the same with Ctrl+V for the calibration, mount and vehicle-type fields.
    /// </summary>
    private bool isShowVehicle;
    private bool isSystemInfo;

    [Header("obvafen_radar_cali_info_t")]
    public Text text_cali_state;
    public Text text_yaw_cali_deg;
    public Text text_pitch_cali_deg;
    public Text text_roll_cali_deg;

    [Header("radarMountPos")]
    public Text text_radarMountPos_X;
    public Text text_radarMountPos_Y;
    public Text text_radarMountPos_Z;

    [Header("RadarVehicleTypeInfo")]
    public Text text_brand_info;
    public Text text_vehicle_length_mm;
    public Text text_vehicle_width_mm;
    public Text text_wheel_base_mm;
    public Text text_radar_rear_x_mm;
    public Text text_radar_rear_y_mm;
    public Text text_radar_ground_z_mm;
    public Text text_head_front_x_mm;
    public Text text_mount_direction;

    [Header("Help")]
    public Button button_Help;

    [Header("工具栏")]
    public GameObject topViewtools;
    public GameObject topCameraOBJ;
    public GameObject leftViewtools;
    public GameObject leftCameraOBJ;

    [Header("雷达fov参考线")]
    public GameObject fovLineObj;

    [Header("播放速率")]
    public Dropdown dropdownPlayRate;

    [Header("bin 文件name")]
    public Text text_binFileName;

    [Header("回放模式")]
    public Text textBackDataTag;

    [Header("DataType Display open/close")]
    public Button buttonDataType;

    [Header("Camera Display open/close")]
    public Button buttonCamera;

    [Header("Back UI show/hide")]
    public Button buttonBackmodeUI_show;

    [Header("Back UI show/hide")]
    public Button buttonBackmodeUI_hide;

    public GameObject backUI_toggle;


    /// <summary>
    /// Last DataFrame copied from ManageData on an even frame. On odd frames Update still uses this
    /// cached copy to position the slider.
    /// </summary>
    private DataFrame _dataFrame;
    private Queue<Action<int>> pointActions = new Queue<Action<int>>();
    /// <summary>
    /// Hides the log panels before the first frame and seeds the shared playback state with status
    /// 2 and start frame 0. Start shows the panels again once the listeners are wired.
    /// </summary>
    void Awake()
    {
        HideAllList_info();
        Singleton<ManageData>.instance._BackStatus = 2;
        Singleton<ManageData>.instance._StartFrameID = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Type tags on tracking boxes start off. Ctrl+U or Ctrl+O in Update can turn them on.
        Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag = false;
        // Sets the seek slider range from ManageData's frame counts, then restores the play or
        // pause icon that a previous PlayBackData saved in PlayerPrefs.
        InitSlider();
        InitBackDataStatus();
        initButton.Select();
        // Each listener list is cleared before a handler is added, so wiring again never stacks
        // duplicate runtime handlers on the same event.
        button_Rest.onClick.RemoveAllListeners();
        button_Rest.onClick.AddListener(()=>{
            ResetInit();
        });

        button_play.onClick.RemoveAllListeners();
        button_play.onClick.AddListener(()=>{
            PlayBackData();
        });

        // A backward click requests a step through the attached Selectframe_F. SwitchPlayButtonUI
        // then shows the play icon and re-enables slider tracking one second later.
        button_F.onClick.RemoveAllListeners();
        button_F.onClick.AddListener(()=>{
            //switch播放暂停icon
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Selectframe_F");
            SwitchPlayButtonUI();
        });

        // Same as the other step button, but through Selectframe_B, which negates the step size.
        button_B.onClick.RemoveAllListeners();
        button_B.onClick.AddListener(()=>{
            //switch播放暂停icon
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Selectframe_B");
            SwitchPlayButtonUI();
        });

        sliderSelect.onValueChanged.RemoveAllListeners();
        sliderSelect.onValueChanged.AddListener((value)=>{
        });

        inputField_SlectFrame.onEndEdit.RemoveAllListeners();
        // Only non-negative whole numbers that fit in an int are accepted: "42" seeks to frame 42,
        // while "-5", "abc" or "3000000000" return without changing anything. A valid value sets
        // status 3 and the start frame, requests playback status with argument 0, and resets the
        // play icon.
        inputField_SlectFrame.onEndEdit.AddListener((value)=>{
            uint v;
            if (!uint.TryParse(value, out v) || v > int.MaxValue) return;
            Singleton<ManageData>.instance._BackStatus = 3;
            Singleton<ManageData>.instance._StartFrameID = (int)v;
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestPlayBackStatus",0);
            InitRestBack_2DUI();
        });

        dropdownPlayRate.onValueChanged.RemoveAllListeners();
        dropdownPlayRate.onValueChanged.AddListener((value)=>{
            // Maps the dropdown index to a playback rate: 0 gives 0.5, 1 gives 1.0, 2 gives 1.5, 3
            // gives 2.0, 4 gives 4.0, 5 gives 6.0 and 6 gives 8.0. Any other index falls back to
            // 1.0. For example, index 3 sends 2.0 to RequestPlayRate.
            float val = 1.0f;
            switch (value)
            {
                case 0:
                val = 0.5f;
                break;
                case 1:
                val = 1.0f;
                break;
                case 2:
                val = 1.5f;
                break;
                case 3:
                val = 2.0f;
                break;
                case 4:
                val = 4.0f;
                break;
                case 5:
                val = 6.0f;
                break;
                case 6:
                val = 8.0f;
                break;
                default:
                val = 1.0f;
                break;
            }
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("RequestPlayRate",val);
            // Clears the UI selection 0.2 seconds later, calling UnselectUI by name through
            // MonoBehaviour.Invoke, so the dropdown does not stay selected after a choice.
            base.Invoke("UnselectUI",0.2f);
        });

        button_Help.onClick.RemoveAllListeners();
        button_Help.onClick.AddListener(()=>{
            // The help page is opened from the StreamingAssets folder of the build.
            Application.OpenURL(Application.streamingAssetsPath + "/help.html");
        });

        // Shows the panels hidden in Awake, then attaches the data-type and camera button
        // handlers. The layout those handlers compute reads panel 0's position and active state.
        ShowAllList_info();
        ChangeDataTypeView();
        ChangeCameraView();
        // Registers these methods with SingletonManager. The handlers above and other code call
        // them by the same names through InvokeMethod, for example "Selectframe_F",
        // "InitRestBack_2DUI", or "Slider_Switch_Frameindex" with an int argument.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(InitRestBack_2DUI);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<string>(OnLoadFileData);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowVideoInputUI);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<string>(Show_TrackBoxInfo);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Hide_TrackBoxInfo);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowAllList_info);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(HideAllList_info);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Set_TrackBoxInfo_Postion);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(SwitchPlayButtonUI);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Selectframe_F);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(Selectframe_B);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(Slider_Switch_Frameindex);

        // The back-UI buttons are optional. When present, they swap with each other so only one
        // shows at a time, passing page 1 (show) or page 0 (hide) to Switch_Page.
        if (buttonBackmodeUI_show != null)
        {
            buttonBackmodeUI_show.onClick.RemoveAllListeners();
            buttonBackmodeUI_show.onClick.AddListener(() => {

                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page", 1);
                buttonBackmodeUI_hide.gameObject.SetActive(true);
                buttonBackmodeUI_show.gameObject.SetActive(false);
            });
        }

        if (buttonBackmodeUI_hide != null)
        {
            buttonBackmodeUI_hide.onClick.RemoveAllListeners();
            buttonBackmodeUI_hide.onClick.AddListener(() => {

                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page", 0);
                buttonBackmodeUI_show.gameObject.SetActive(true);
                buttonBackmodeUI_hide.gameObject.SetActive(false);
            });
        }
    }
    /// <summary>
    /// Folder of the last existing file chosen in OnLoadFileData, with forward slashes.
    /// SendRequestPathFiles sends it half a second after the choice.
    /// </summary>
    private string ParentPath = "";

    ///<summary>
    ///回放数据
    ///</summary>
    void PlayBackData()
    {
        // The start frame is taken from the frame currently shown, before the toggle, so both play
        // and pause are requested from that frame id.
        Singleton<ManageData>.instance._StartFrameID = Singleton<ManageData>.instance._responseFramesData.dataFrame.id;
        Debug.Log("StartFrameID: "+Singleton<ManageData>.instance._StartFrameID);
        // Playing sets status 1, switches to the pause icon, opens tracking boxes and saves 1
        // under BackDataStatus. Pausing sets status 2 and saves 0. InitBackDataStatus reads this
        // key on the next Start.
        isplay = !isplay;
        Singleton<ManageData>.instance._isPlayBackData = isplay;
        if(isplay)
        {
            button_play.GetComponent<Image>().sprite = buttonPauseImage;
            Debug.Log("播放");
            Singleton<ManageData>.instance._BackStatus = 1;
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenTrackingBox");
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
            PlayerPrefs.SetInt("BackDataStatus",1);
        }
        else
        {
            Debug.Log("暂停");
            Singleton<ManageData>.instance._BackStatus = 2;
            button_play.GetComponent<Image>().sprite = buttonPlayImage;
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
            PlayerPrefs.SetInt("BackDataStatus",0);
        }
        // After either branch, the slider range is refreshed and any open point or track-box
        // popups are closed, so no popup stays open across the change.
        InitSlider();
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Hide_SelectPointCloud_Popup");
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("HidepointinfoPopup");
        Hide_TrackBoxInfo();
    }
    ///<summary>
    ///判断回放数据的状态
    ///</summary>
    void InitBackDataStatus()
    {
        // A missing key, or any value other than 0 or 1, leaves isplay at its false default and
        // the icon as set in the scene.
        if(PlayerPrefs.HasKey("BackDataStatus"))
        {
            if(PlayerPrefs.GetInt("BackDataStatus") == 0)
            {
                isplay = false;
                button_play.GetComponent<Image>().sprite = buttonPlayImage;
            }
            if(PlayerPrefs.GetInt("BackDataStatus") == 1)
            {
                isplay = true;
                button_play.GetComponent<Image>().sprite = buttonPauseImage;
            }
        }
    }
    ///<summary>
    ///重置
    ///</summary>
    void ResetInit()
    {
        // Seeks back to the first frame with status 3, _StartFrameID set to frameStartIndex and a
        // step of 0. For example, a log whose frames start at 100 restarts at 100, not 0. Play
        // stops and the play icon shows.
        isplay = false;
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
        Singleton<ManageData>.instance._BackStatus = 3;
        Singleton<ManageData>.instance._StartFrameID = Singleton<ManageData>.instance._frameCount.frameStartIndex;
        Singleton<ManageData>.instance._StepValue = 0;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
        Debug.Log("重置");
    }
    private void UnselectUI()
    {
        //清除选择的UI
        EventSystem.current.SetSelectedGameObject(null);
    }
    private void SwitchPlayButtonUI()
    {
        // Used after stepping. It marks playback stopped and, one second later, clears
        // isSliderSwitch so Update resumes moving the slider to the current frame.
        isplay = false;
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
        base.Invoke("OnPointerUpSliderStatus",1.0f);
    }

    ///<summary>
    ///回放模式UI初始化
    ///</summary>
    private void InitRestBack_2DUI()
    {
        // Called by name through SingletonManager, for example from OnLoadFileData and the frame
        // input field. It shows the stopped state without sending any request.
        isplay = false;
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
    }
    private void ChangeDataTypeView()
    {
        buttonDataType.onClick.RemoveAllListeners();
        buttonDataType.onClick.AddListener(()=>{
            // The speed tag x is derived from panel 0's current x: shown places it 225 units left
            // of the panel, hidden places it at the panel's x. With panel 0 at -775, that gives
            // -1000 when shown and -775 when hidden; y and z are kept.
            float _currentSpeedAnchoredPos_X = All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition.x;
            Vector3 _seedPos3D = showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D;
            isShowDataType = !isShowDataType;
            if(isShowDataType)
            {
                All_LOG_List[0].SetActive(true);
                // The button turns blue when the panel is on and gray when it is off. The JSON
                // view is opened or closed through SingletonManager to match.
                buttonDataType.GetComponent<Image>().color = new Color(63f/255f,151f/255f,234f/255f);
                showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X - 225,_seedPos3D.y,_seedPos3D.z);
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Open_JsonView");
            }
            else
            {
                buttonDataType.GetComponent<Image>().color = new Color(120f/255f,120f/255f,120f/255f);
                All_LOG_List[0].SetActive(false);
                showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X,_seedPos3D.y,_seedPos3D.z);
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Close_JsonView");
            }
        });
    }
    private void ChangeCameraView()
    {
        buttonCamera.onClick.RemoveAllListeners();
        buttonCamera.onClick.AddListener(()=>{
            // Camera on shrinks the 3D viewport with SetViewportRect(-0.333), shows panel 1 and
            // moves panel 0 to x -775. Camera off restores SetViewportRect(0), hides panel 1 and
            // moves panel 0 to x -125.
            float _currentSpeedAnchoredPos_X = All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition.x;
            Vector3 _seedPos3D = showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D;
            isShowCamera = !isShowCamera;
            //车速图标与时间戳位置
            if(isShowCamera)
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("SetViewportRect",-0.333f);
                All_LOG_List[1].SetActive(true);
                All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-775f,0f,0f);
                // The x read before the toggle is stale once panel 0 moves, so it is read again.
                // The speed tag then sits 225 left of the panel if the panel is active: -775 - 225
                // = -1000 with the camera on, or -125 - 225 = -350 with it off.
                _currentSpeedAnchoredPos_X = All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition.x;
                buttonCamera.GetComponent<Image>().color = new Color(63f/255f,151f/255f,234f/255f);
                if(All_LOG_List[0].activeInHierarchy)
                {
                    showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X-225,_seedPos3D.y,_seedPos3D.z);
                }
                else
                {
                    showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X,_seedPos3D.y,_seedPos3D.z);
                }

                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Open_ImageFrame");
            }
            else
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("SetViewportRect",0);
                All_LOG_List[1].SetActive(false);
                All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-125f,0f,0f);
                _currentSpeedAnchoredPos_X = All_LOG_List[0].GetComponent<RectTransform>().anchoredPosition.x;
                buttonCamera.GetComponent<Image>().color = new Color(120f/255f,120f/255f,120f/255f);
                if(All_LOG_List[0].activeInHierarchy)
                {
                    showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X - 225,_seedPos3D.y,_seedPos3D.z);
                }
                else
                {
                    showSpeedTag.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_currentSpeedAnchoredPos_X,_seedPos3D.y,_seedPos3D.z);
                }
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Close_ImageFrame");
            }
        });
    }

    /// <summary>
    /// Activates every entry; an empty list does nothing. HideAllList_info below is the same loop
    /// with false.
    /// </summary>
    private void ShowAllList_info()
    {
        for (int i = 0; i < All_LOG_List.Count; i++)
        {
            All_LOG_List[i].SetActive(true);
        }
    }
    private void HideAllList_info()
    {
        for (int i = 0; i < All_LOG_List.Count; i++)
        {
            All_LOG_List[i].SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // In _sysStatus mode 3, the back-UI toggle shows only while the mouse is within 20 pixels
        // of the screen bottom, since Input.mousePosition counts y up from the bottom edge. It
        // hides as soon as the mouse moves higher.
        if (Singleton<ManageData>.instance._sysStatus.mode == 3)
        {
            if(Input.mousePosition.y < 20f)
            {
                if(backUI_toggle != null && !backUI_toggle.activeInHierarchy)
                {
                    backUI_toggle.SetActive(true);
                }
            }
            else
            {
                if(backUI_toggle != null && backUI_toggle.activeInHierarchy)
                {
                    backUI_toggle.SetActive(false);
                }
            }
        }
        //frame == 2
        if (UnityEngine.Time.frameCount % 2 == 0)
        {
            // Texts refresh only on even frame counts, so formatting runs every other frame. This
            // cached frame is reused by the slider update on odd frames.
            _dataFrame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
            // The speed tag appears only when the absolute speed exceeds 1, so values from -1 to 1
            // inclusive hide it.
            if(Mathf.Abs(_dataFrame.vel) > 1f)
            {
                showSpeedTag.SetActive(true);
            }
            else
            {
                showSpeedTag.SetActive(false);
            }
            //中文
            if(Singleton<ManageData>.instance._LanguagesID == 0)
            {
                // Language id 0 selects the Chinese labels; any other id uses the English ones.
                // The buffer line shows readCount over frameCount, for example 250/1000.
                frames.text = string.Format("视频当前帧：{0}", _dataFrame.id);
                framesCach.text = string.Format("视频缓存帧：{0}/{1}", Singleton<ManageData>.instance._frameCount.readCount, Singleton<ManageData>.instance._frameCount.frameCount);
                textBackDataTag.text = "回放模式";
            }
            //英文
            else
            {
                frames.text = string.Format("Video Frame：{0}", _dataFrame.id);
                framesCach.text = string.Format("Video Buffer：{0}/{1}", Singleton<ManageData>.instance._frameCount.readCount, Singleton<ManageData>.instance._frameCount.frameCount);
                textBackDataTag.text = "Playback";
            }

            Text_timestamp.text = string.Format("TimeStamp: {0}", _dataFrame.timestamp);
            Text_Im_flag.text = string.Format("Im_flag:{0} lr_flag:{1} sr_flag:{2}", _dataFrame.im_flag, _dataFrame.im_flag_lr, _dataFrame.im_flag_sr);
            // Speed and yaw keep up to four decimals with "0.####", so 3.14159 becomes 3.1416. The
            // dial text drops sign and decimals, so -12.7 shows as 13.
            Vel_speed.text = "Speed: " + _dataFrame.vel.ToString("0.####");
            text_speed.text = Mathf.Abs(_dataFrame.vel).ToString("0") ?? "";
            Vel_yaw.text = "Yaw: " + _dataFrame.yaw.ToString("0.####");
            text_RadarTrack_Count.text = string.Format("RadarTrack_Count: {0}",Singleton<ManageData>.instance.radarTrackCount);
            // With the point-cloud popup setting on, the first number is the configured count
            // instead of the frame's own point count. The second number is the accumulated length
            // in both cases.
            if(Singleton<ManageData>.instance.Is_PointCloudPopupSeting)
            {
                pointCloud_text.text = string.Format("PointCloud: {0} / {1}", Singleton<ManageData>.instance._pointCloudConfigurationCount, Singleton<ManageData>.instance._accuPointDataFrame.accuPointCloudlength);
            }
            else
            {
                pointCloud_text.text = string.Format("PointCloud: {0} / {1}",_dataFrame.pointcloudlength, Singleton<ManageData>.instance._accuPointDataFrame.accuPointCloudlength);
            }
            radarID_text.text = string.Format("Radar_Frame_Index: {0}",_dataFrame.radarID);
            // The raw mountPosSource is cast to the RDS enum so its member name is printed. A
            // value with no named member prints as its number.
            text_mountPosSource.text = string.Format("MountPosSource: {0}",((RDS.EnumType.mountPosSource)_dataFrame.mountPosSource));

            text_cali_state.text = string.Format("CaliState: {0}",Singleton<ManageData>.instance._radarSystemData.radar_cali_info.cali_state);
            text_yaw_cali_deg.text = string.Format("YawCaliDeg: {0}",Singleton<ManageData>.instance._radarSystemData.radar_cali_info.yaw_cali_deg);
            text_pitch_cali_deg.text = string.Format("PitchCaliDeg: {0}",Singleton<ManageData>.instance._radarSystemData.radar_cali_info.pitch_cali_deg);
            text_roll_cali_deg.text = string.Format("RollCaliDeg: {0}",Singleton<ManageData>.instance._radarSystemData.radar_cali_info.roll_cali_deg);

            text_radarMountPos_X.text = string.Format("Config_MountPos_X: {0}",Singleton<ManageData>.instance._sysStatus.radarMountPos.X);
            text_radarMountPos_Y.text = string.Format("Config_MountPos_Y: {0}",Singleton<ManageData>.instance._sysStatus.radarMountPos.Y);
            text_radarMountPos_Z.text = string.Format("Config_MountPos_Z: {0}",Singleton<ManageData>.instance._sysStatus.radarMountPos.Z);

            text_brand_info.text = string.Format("brand_info: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.brand_info);
            text_vehicle_length_mm.text = string.Format("vehicle_length_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.vehicle_length_mm);
            text_vehicle_width_mm.text = string.Format("vehicle_width_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.vehicle_width_mm);
            text_wheel_base_mm.text = string.Format("wheel_base_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.wheel_base_mm);
            text_radar_rear_x_mm.text = string.Format("radar_rear_x_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.radar_rear_x_mm);
            text_radar_rear_y_mm.text = string.Format("radar_rear_y_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.radar_rear_y_mm);
            text_radar_ground_z_mm.text = string.Format("radar_ground_z_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.radar_ground_z_mm);
            text_head_front_x_mm.text = string.Format("head_front_x_mm: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.head_front_x_mm);
            text_mount_direction.text = string.Format("mount_direction: {0}",Singleton<ManageData>.instance._radarSystemData.vehicle_type_info.mount_direction);

            _textProgressPercentage.text = string.Format("{0}/{1}", sliderSelect.value ,Singleton<ManageData>.instance._frameCount.frameCount);
            // The speed dial fills by the absolute speed divided by 180, and Image.fillAmount
            // clamps to 0..1. So 90 fills half, and anything at or above 180 fills it fully.
            image_speed.fillAmount = Mathf.Abs(_dataFrame.vel) / 180;

            // steer_whl_ang is treated as radians and converted to degrees for the z rotation; for
            // example, 0.5 rad turns the wheel image about 28.6 degrees.
            steering_wheel_image.GetComponent<RectTransform>().transform.localEulerAngles = new Vector3(0,0,Singleton<ManageData>.instance._responseFramesData.dataFrame.steer_whl_ang *Mathf.Rad2Deg);

            // The file name is built from the first pathLen chars of the path buffer. While
            // pathLen is 0, the label keeps its earlier text.
            if(Singleton<ManageData>.instance._binPathFiles.pathLen > 0)
            {
                text_binFileName.text = new string(Singleton<ManageData>.instance._binPathFiles.path,0,Singleton<ManageData>.instance._binPathFiles.pathLen);
            }
        }
        // Unless the user is seeking, the slider follows the cached frame id and its range is
        // re-read every frame. Slider.value is clamped to the range it has when assigned.
        if(!isSliderSwitch)
        {
            sliderSelect.value = _dataFrame.id;
            InitSlider();
        }
        // Publishes the play flag, asks for the frame id update and refreshes the cache bar on
        // every frame, odd ones included.
        Singleton<ManageData>.instance._isPlayBackData = isplay;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("UpdateDataFrameID");
        OnBackDataPlay_Percentage();
        // Ctrl shortcuts fire whether the letter or Left Control is pressed second: either C goes
        // down while Ctrl is held, or Ctrl goes down while C is held. V, B, P, G, H, T, U, O, N
        // and L use the same pattern, while Ctrl+R only fires when R is pressed second.
        if(Input.GetKeyDown(KeyCode.C) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.C) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            isShowVehicle = !isShowVehicle;
        }
        // Blanking runs after the even-frame refresh in the same Update, so while the flag is set
        // the texts are cleared every frame before they are drawn.
        if(isShowVehicle)
        {
            Vel_speed.text = "";
            Vel_yaw.text = "";
            pointCloud_text.text = "";
            radarID_text.text = "";
            Text_timestamp.text = "";
            Text_Im_flag.text = "";
            text_RadarTrack_Count.text = "";
            text_acceleration.text = "";
            text_mountPosSource.text = "";
        }
        if(Input.GetKeyDown(KeyCode.V) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.V) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            isSystemInfo = !isSystemInfo;
        }
        if(isSystemInfo)
        {
            text_cali_state.text = "";
            text_yaw_cali_deg.text = "";
            text_pitch_cali_deg.text = "";
            text_roll_cali_deg.text = "";
            text_radarMountPos_X.text = "";
            text_radarMountPos_Y.text = "";
            text_radarMountPos_Z.text = "";
            text_brand_info.text = "";
            text_vehicle_length_mm.text = "";
            text_vehicle_width_mm.text = "";
            text_wheel_base_mm.text = "";
            text_radar_rear_x_mm.text = "";
            text_radar_rear_y_mm.text = "";
            text_radar_ground_z_mm.text = "";
            text_head_front_x_mm.text = "";
            text_mount_direction.text = "";
        }

        // Ctrl+R flips the shared laneline flag and asks SingletonManager to open or close the
        // laneline feature to match the new value.
        if(Input.GetKeyDown(KeyCode.R) && Input.GetKey(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.Is_Display_Laneline = !Singleton<ManageData>.instance.Is_Display_Laneline;
            if(Singleton<ManageData>.instance.Is_Display_Laneline)
            {
                Debug.Log("开启车道线Laneline显示");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenFeatureLaneline");
            }
            else
            {
                Debug.Log("关闭车道线Laneline显示");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseFeatureLaneline");
            }
        }

        if(Input.GetKeyDown(KeyCode.B) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.B) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.Is_obstacles_ShowBOX = !Singleton<ManageData>.instance.Is_obstacles_ShowBOX;
        }
        if(Input.GetKeyDown(KeyCode.P) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.P) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.Is_obstacles_ShowPoly = !Singleton<ManageData>.instance.Is_obstacles_ShowPoly;
        }
        if(Input.GetKeyDown(KeyCode.G) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.G) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchGuardBarLine");
        }

        if(Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.H) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.Is_guardBar_Show_Box = !Singleton<ManageData>.instance.Is_guardBar_Show_Box;
        }

        // In _sysStatus mode 1, releasing Space or 1 sends key value 1, and releasing Return or 2
        // sends key value 2. Key-up is checked, so holding a key sends only once.
        if(Singleton<ManageData>.instance._sysStatus.mode == 1)
        {
            if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Alpha1))
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestKeyValueStatus",1);
                Debug.Log("KeyCode: space");
            }
            if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Alpha2))
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestKeyValueStatus",2);
                Debug.Log("KeyCode: enter");
            }
        }

        // Q, with no modifier check, flips between the top and left views, activating one tools
        // and camera pair and deactivating the other.
        if(Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("切换视图");
            Singleton<ManageData>.instance.Is_ViewStatus_Top_Left = !Singleton<ManageData>.instance.Is_ViewStatus_Top_Left;
            if(Singleton<ManageData>.instance.Is_ViewStatus_Top_Left)
            {
                topViewtools.SetActive(true);
                topCameraOBJ.SetActive(true);
                leftViewtools.SetActive(false);
                leftCameraOBJ.SetActive(false);
            }
            else
            {
                leftViewtools.SetActive(true);
                leftCameraOBJ.SetActive(true);
                topViewtools.SetActive(false);
                topCameraOBJ.SetActive(false);
            }
        }

        if(Input.GetKeyDown(KeyCode.T) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.T) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.Is_DisPlay_TrackingBox_type0 = !Singleton<ManageData>.instance.Is_DisPlay_TrackingBox_type0;
            Debug.Log("trackBox显示关闭");
        }
        //显示objId
        if(Input.GetKeyDown(KeyCode.U) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.U) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            // Ctrl+U keeps ObjID labels and type tags from both being on. If ObjID is on, it
            // switches to type tags; otherwise it toggles type tags. From ObjID on, one press
            // gives type on and ObjID off, and a second press turns type off.
            if(Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID)
            {
                Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID = false;
                Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag = true;
            }
            else
            {
                Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag = !Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag;
            }
        }
        //显示类型
        if(Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.O) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            // Ctrl+O mirrors Ctrl+U with the roles swapped: if type tags are on it switches to
            // ObjID, otherwise it toggles ObjID.
            if(Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag)
            {
                Singleton<ManageData>.instance.Is_TrackingBox_Show_TypeTag = false;
                Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID = true;
            }
            else
            {
                Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID = !Singleton<ManageData>.instance.Is_TrackingBox_Show_ObjID;
            }
        }
        // Shift+O toggles lidar track ids on its own flag. The Ctrl+O check above is separate, so
        // pressing O with both modifiers held runs both.
        if(Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.LeftShift))
        {
            Singleton<ManageData>.instance.Is_TrackingBoxLidar_Show_ObjID = !Singleton<ManageData>.instance.Is_TrackingBoxLidar_Show_ObjID;
            Debug.Log("激光track objID显示");
        }
        // In _locationSysStatus mode 3, Z steps backward and X steps forward, but not while Left
        // Control is held, so Ctrl+Z and Ctrl+X do not step.
        if(Singleton<ManageData>.instance._locationSysStatus.mode == 3)
        {
            if(Input.GetKeyDown(KeyCode.Z) && !Input.GetKey(KeyCode.LeftControl))
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Selectframe_B");
                SwitchPlayButtonUI();
            }
            if(Input.GetKeyDown(KeyCode.X) && !Input.GetKey(KeyCode.LeftControl))
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("Selectframe_F");
                SwitchPlayButtonUI();
            }
        }

        // In _sysStatus mode 3, Space toggles play like the play button and Left Alt resets like
        // the reset button. These keys check _sysStatus, while Z and X stepping checks
        // _locationSysStatus.
        if(Singleton<ManageData>.instance._sysStatus.mode == 3)
        {
            if(Input.GetKeyDown(KeyCode.Space))
            {
                PlayBackData();
            }
            if(Input.GetKeyDown(KeyCode.LeftAlt))
            {
                ResetInit();
            }
        }

        //监控
        if(Input.GetKeyDown(KeyCode.N) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.N) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchMonitor_TrackingBoxNaN");
        }
        if(Input.GetKeyDown(KeyCode.L) && Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.L) && Input.GetKeyDown(KeyCode.LeftControl))
        {
            Singleton<ManageData>.instance.isignoreSelect = !Singleton<ManageData>.instance.isignoreSelect;
        }
        // Runs last in every frame, after any step or seek requested above has already written its
        // values into ManageData.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("SwitchStepFrameIndex");
    }
    ///<summary>
    ///按钮事件
    ///</summary>
    void OnLoadFileData(string temppath)
    {
        // Called by name with a chosen file path, and the viewport shrink is applied even when the
        // path is empty. Only an existing file continues: its folder becomes ParentPath with
        // backslashes turned into forward slashes, so D:\logs\a.bin gives D:/logs.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<float>("SetViewportRect",-0.333f);
        //使用file选择的文件
        if(temppath != "")
        {
            FileInfo f = new FileInfo(temppath);
            if(f.Exists)
            {
                ParentPath = f.DirectoryName.Replace("\\","/");
                //回放模式
                if (Singleton<ManageData>.instance._locationSysStatus.mode == 3)
                {
                    //回放请求
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestStatus", 3);
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("InitRestBack_2DUI");
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("HideBackDataUI");
                    Debug.Log("请求下发回放");
                }
                //回灌模式
                if (Singleton<ManageData>.instance._locationSysStatus.mode == 4)
                {
                    //回灌请求
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestStatus", 4);
                    Debug.Log("请求下发回灌");
                }
                // Mode 3 requests status 3 and resets and hides the back UI, mode 4 requests
                // status 4, and any other mode sends no status. In each case the folder request
                // follows 0.5 seconds later, called by name through Invoke.
                base.Invoke("SendRequestPathFiles",0.5f);
            }
        }
    }
    ///<summary>
    ///发送请求
    ///</summary>
    void SendRequestPathFiles()
    {
        // Reached only through the delayed Invoke in OnLoadFileData, so ParentPath already holds
        // the folder of the file that was loaded.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<string>("RequestPathFiles",ParentPath);
    }
    private void ShowVideoInputUI()
    {
        // Shows the video area and switches to page 1, the same page the back-UI show button
        // selects.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ShowVideorect");
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Page",1);
    }
    ///<summary>
    ///动态设置最大
    ///</summary>
    void InitSlider()
    {
        // The seek range runs from frameStartIndex to frameCount as read from ManageData. It is
        // called from Start, from PlayBackData, and by Update on every frame while not seeking.
        sliderSelect.minValue = Singleton<ManageData>.instance._frameCount.frameStartIndex;
        sliderSelect.maxValue = Singleton<ManageData>.instance._frameCount.frameCount;
    }
    ///<summary>
    ///拖动滑块
    ///</summary>
    public void OnDrapSlider(Slider slider)
    {
    }
    ///<summary>
    ///点击滑块
    ///</summary>
    public void OnPointerdown(Slider slider)
    {
        // Pressing the slider stops Update from moving it and marks playback stopped, without
        // changing the icon or sending a request.
        isSliderSwitch = true;
        isplay = false;//点击滑块后播放状态变成false
    }

    ///<summary>
    ///鼠标抬起，并获取slider当前值
    ///</summary>
    public void OnPointerUp(Slider slider)
    {
        // On release, the slider value becomes the start frame with status 3, and
        // RequestPlayBackStatus receives 0. Tracking resumes two seconds later, so until then the
        // slider keeps the chosen value.
        Singleton<ManageData>.instance._StartFrameID = (int)slider.value;
        Singleton<ManageData>.instance._BackStatus = 3;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestPlayBackStatus",0);
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
        base.Invoke("OnPointerUpSliderStatus",2f);
    }
    ///<summary>
    ///切换方向_left
    ///</summary>
    public void OnClipPointerUpLeft(Slider slider)
    {
        // Seeks straight to the slider value with a zero step, then clears isSliderSwitch through
        // Invoke with no delay.
        Singleton<ManageData>.instance._StartFrameID = (int)slider.value;
        Singleton<ManageData>.instance._BackStatus = 3;
        Singleton<ManageData>.instance._StepValue = 0;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
        base.Invoke("OnPointerUpSliderStatus",0f);
    }
    ///<summary>
    ///切换方向_right
    ///</summary>
    public void OnClipPointerUpRight(Slider slider)
    {
        // Counts from the opposite end of the slider: start = max - value + min. With min 0, max
        // 100 and value 30, the start frame is 70; with min 10, max 110 and value 10, it is 110.
        Singleton<ManageData>.instance._StartFrameID = (int)slider.maxValue - (int)slider.value + (int)slider.minValue;
        Singleton<ManageData>.instance._BackStatus = 3;
        Singleton<ManageData>.instance._StepValue = 0;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
        button_play.GetComponent<Image>().sprite = buttonPlayImage;
        base.Invoke("OnPointerUpSliderStatus",0f);
    }

    private void OnPointerUpSliderStatus()
    {
        // Re-enables slider tracking in Update. It is reached only by name through the delayed
        // Invoke calls above.
        isSliderSwitch = false;
    }

    private void OnBackDataPlay_Percentage()
    {
        // The cache bar's max is frameCount and its value is readCount, so 250 read out of 1000
        // fills a quarter. The value is clamped into the range.
        slider_percentage.maxValue = Singleton<ManageData>.instance._frameCount.frameCount;
        slider_percentage.value = Singleton<ManageData>.instance._frameCount.readCount;
    }
    private void Show_TrackBoxInfo(string info)
    {
        // Shows text supplied through SingletonManager by name; Hide_TrackBoxInfo clears it again,
        // and PlayBackData calls that on each toggle.
        SelectTrackBox_text.text = info;
    }
    private void Set_TrackBoxInfo_Postion()
    {
        // The track-box info panel sits at x 83 when JSON data is shown and at x 306 otherwise,
        // with y -180 in both cases.
        if(Singleton<ManageData>.instance.Is_DisPlay_JsonData)
        {
            SelectTrackBoxOBJ.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(83,-180,0);
        }
        else
        {
            SelectTrackBoxOBJ.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(306,-180,0);
        }
    }
    private void Hide_TrackBoxInfo()
    {
        SelectTrackBox_text.text = "";
    }
    private void Selectframe_F()
    {
        // Steps from the frame currently displayed, using status 3 and a step of +_SetpIndex. For
        // example, from frame 200 with _SetpIndex 5, frame 200 is sent with step 5.
        Singleton<ManageData>.instance._StartFrameID = Singleton<ManageData>.instance._responseFramesData.dataFrame.id;
        Debug.Log("selectframe:" + Singleton<ManageData>.instance._StartFrameID);
        Singleton<ManageData>.instance._BackStatus = 3;
        Singleton<ManageData>.instance._StepValue = Singleton<ManageData>.instance._SetpIndex;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
    }
    private void Selectframe_B()
    {
        Singleton<ManageData>.instance._StartFrameID = Singleton<ManageData>.instance._responseFramesData.dataFrame.id;
        Debug.Log("selectframe:" + Singleton<ManageData>.instance._StartFrameID);
        Singleton<ManageData>.instance._BackStatus = 3;
        // The backward step negates _SetpIndex, so 5 becomes -5, starting from the same current
        // frame.
        Singleton<ManageData>.instance._StepValue = Singleton<ManageData>.instance._SetpIndex*-1;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
    }
    private void Slider_Switch_Frameindex(int slidervalue)
    {
        // Seek requested by other components with an explicit frame index and a zero step. Unlike
        // the slider handlers, it leaves the icon and isSliderSwitch unchanged.
        Singleton<ManageData>.instance._StartFrameID = slidervalue;
        Singleton<ManageData>.instance._BackStatus = 3;
        Singleton<ManageData>.instance._StepValue = 0;
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
    }
}
