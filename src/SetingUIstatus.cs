/*
 * Runs the settings panel. Its display switches are Scrollbars used as on/off sliders, where a
 * value below 0.5 means off; the panel also holds sliders, toggles, input fields and dropdowns.
 * Awake seeds PlayerPrefs defaults on a first run. Start wires each control to fields of the
 * shared ManageData singleton or to methods called by name through SingletonManager. Start also
 * schedules ReadSetConfig after one second, to push stored values into the switches, and
 * ALL_Scrollbars_Status after two seconds, to turn switch positions into ManageData flags.
 * SaveSetConfig writes one switch back to PlayerPrefs.
 */
using System.Collections.Generic;
using DataSpace;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class SetingUIstatus : MonoBehaviour
{
    [Header("所有设置界面—开关UI")]
    public List<Scrollbar> scrollbars = new List<Scrollbar>();
    /// <summary>
    /// Maps a switch index to its PlayerPrefs key for SaveSetConfig; entry 13 holds the language
    /// key, which is kept as a dropdown index and not as a switch value.
    /// </summary>
    private Dictionary<int, string> tempkey = new Dictionary<int, string>();

    [Header("软件页面属性设置")]
    public  Slider slider_mouse_X;
    public Text   text_mouse_X;
    public  Slider slider_mouse_Y;
    public Text   text_mouse_Y;
    public Slider slider_SomeTime;
    public Text   text_someTime;
    public Slider slider_MouseScrollWheel;
    public Text   text_MouseScrollWheel;

    [Header("背景网格尺寸设置")]
    public InputField inputField_Grid;

    [Header("点云Is_bandwidth_mode显示")]
    public Toggle toggle_Bandwidthmode1;
    public Toggle toggle_Bandwidthmode2;
    public InputField inputField_Is_Peak;

    [Header("Track轨迹显示")]
    public Toggle toggle_showTrajectory;
    public Toggle toggle_Trajectory_yawrate;

    [Header("freespaceObstaclePoly_objID")]
    public Toggle toggle_freespaceObstaclePoly_objID;

    [Header("AntiAliasingLevel")]
    public Dropdown dropdown_AntiAliasingLevel;
    [Header("所有设置页面")]
    public List<GameObject> ALLSetingPage = new List<GameObject>();

    [Header("自车行驶轨迹")]
    public Toggle _selfCarDrawtrajectoryToggle;
    [Header("语言设置")]
    public Dropdown _dropdownLanguages;

    [Header("雷达ID")]
    public Toggle _radarID_0_Toggle;
    public Toggle _radarID_1_Toggle;
    private void Awake()
    {
        // The SaveConfig marker is written after the defaults, so they are seeded only on a first
        // run and later launches keep the user's stored choices. Awake runs before Start, so the
        // keys exist by the time ReadSetConfig reads them.
        if (PlayerPrefs.HasKey("SaveConfig")) return;
        PlayerPrefs.SetInt("Is_DisPlay_Car", 0);//自车模型
        PlayerPrefs.SetInt("Is_DisPlay_Car0", 0);
        PlayerPrefs.SetInt("Is_DisPlay_TrackingBox", 1);//算法模型
        PlayerPrefs.SetInt("Is_DisPlay_TrackingBox_type0", 1);//其他算法模型
        PlayerPrefs.SetInt("Is_DisPlay_Cloud", 1);
        PlayerPrefs.SetInt("Is_DisPlay_FreeSpace", 1);
        PlayerPrefs.SetInt("Is_TransparencyCar", 0);//透明调
        PlayerPrefs.SetInt("Is_DisPlay_PointColor", 1);
        PlayerPrefs.SetInt("Is_DisPlay_JsonData", 0);
        PlayerPrefs.SetInt("Is_Display_Cloud_fitter", 0);
        PlayerPrefs.SetInt("Is_Display_AccumuationPoint", 0);//累计点云
        PlayerPrefs.SetInt("Is_Display_NetWorkServerConnect", 1);
        PlayerPrefs.SetInt("Is_DisPlay_FreeSpaceArea", 0);
        PlayerPrefs.SetInt("Is_ChangeLanguages", 1);
        Debug.Log("save config");
        PlayerPrefs.SetString("SaveConfig", "configv1.0");
    }
    private void Start()
    {
        // Starting multisample count of 4, the same count that dropdown index 2 selects below.
        QualitySettings.antiAliasing = 4;

        // The order must match the scrollbars list and the keys read in ReadSetConfig, or a switch
        // would be saved under another switch's key.
        tempkey.Add(0, "Is_DisPlay_Car");
        tempkey.Add(1, "Is_DisPlay_TrackingBox");
        tempkey.Add(2, "Is_DisPlay_Cloud");
        tempkey.Add(3, "Is_DisPlay_TrackingBox_type0");
        tempkey.Add(4, "Is_DisPlay_FreeSpace");
        tempkey.Add(5, "Is_DisPlay_Car0");
        tempkey.Add(6, "Is_TransparencyCar");
        tempkey.Add(7, "Is_DisPlay_PointColor");
        tempkey.Add(8, "Is_DisPlay_JsonData");
        tempkey.Add(9, "Is_Display_Cloud_fitter");
        tempkey.Add(10, "Is_Display_AccumuationPoint");
        tempkey.Add(11, "Is_Display_NetWorkServerConnect");
        tempkey.Add(12, "Is_DisPlay_FreeSpaceArea");
        tempkey.Add(13, "Is_ChangeLanguages");
        //第一次读取保存时间
        Invoke("ReadSetConfig", 1.0f);
        //多次读取保存
        Invoke("ALL_Scrollbars_Status", 2.0f);

        //参数调整
        text_mouse_X.text = slider_mouse_X.value.ToString();
        // RemoveAllListeners clears only listeners added from script, not persistent ones set in
        // the Inspector, so each control ends up with just the one runtime handler added here; the
        // same pattern repeats for every control below.
        slider_mouse_X.onValueChanged.RemoveAllListeners();
        // Each slider writes its value straight into ManageData and mirrors it in its label; the
        // label is filled once beforehand because no change event fires for the starting value.
        slider_mouse_X.onValueChanged.AddListener((float value) => {
            Singleton<ManageData>.instance.Mouse_X = value;
            text_mouse_X.text = value.ToString();
        });


        text_mouse_Y.text = slider_mouse_Y.value.ToString();
        slider_mouse_Y.onValueChanged.RemoveAllListeners();
        slider_mouse_Y.onValueChanged.AddListener((float value) => {
            Singleton<ManageData>.instance.Mouse_Y = value;
            text_mouse_Y.text = value.ToString();
        });


        text_someTime.text = slider_SomeTime.value.ToString();
        slider_SomeTime.onValueChanged.RemoveAllListeners();
        slider_SomeTime.onValueChanged.AddListener((float value) => {
            Singleton<ManageData>.instance.SomeTime = value;
            text_someTime.text = value.ToString();
        });


        text_MouseScrollWheel.text = slider_MouseScrollWheel.value.ToString();
        slider_MouseScrollWheel.onValueChanged.RemoveAllListeners();
        slider_MouseScrollWheel.onValueChanged.AddListener((float value) => {
            Singleton<ManageData>.instance.MouseScrollWhellSpeed = value;
            text_MouseScrollWheel.text = value.ToString();
        });


        inputField_Grid.onValueChanged.RemoveAllListeners();
        inputField_Grid.onValueChanged.AddListener((string value) => {
            // The entered number is a grid size: tiling is 1000 divided by it, so 5 gives 200 and
            // 10 gives 100. Non-numeric text and 0 are ignored, which also keeps the division away
            // from zero.
            if (float.TryParse(value, out float temp) && temp != 0)
                SingletonMonoBehaviour<ManagerTrackingBoxMat>.Instance.Grid_mat.SetTextureScale("_MainTex", new Vector4(1000 / temp, 1000 / temp));
        });
        // Initial tiling of 200 on each axis, the same result as entering a grid size of 5.
        SingletonMonoBehaviour<ManagerTrackingBoxMat>.Instance.Grid_mat.SetTextureScale("_MainTex", new Vector4(200f, 200f));

        //点云模式 参数调整8 11
        toggle_Bandwidthmode1.onValueChanged.RemoveAllListeners();
        toggle_Bandwidthmode1.onValueChanged.AddListener((bool value) => {
            // Mode 1 stores 1 when on and mode 2 below stores 2, each 0 when off, so the two
            // fields carry distinct nonzero values.
            Singleton<ManageData>.instance.pointcloud_bandwidth_mode_1 = value ? (byte)1 : (byte)0;
        });

        toggle_Bandwidthmode2.onValueChanged.RemoveAllListeners();
        toggle_Bandwidthmode2.onValueChanged.AddListener((bool value) => {
            Singleton<ManageData>.instance.pointcloud_bandwidth_mode_2 = value ? (byte)2 : (byte)0;
        });

        // The field is filled before the listener is added, so showing the stored value does not
        // run the handler below.
        inputField_Is_Peak.text = Singleton<ManageData>.instance.pointcloud_Is_peak.ToString();
        inputField_Is_Peak.onValueChanged.RemoveAllListeners();
        inputField_Is_Peak.onValueChanged.AddListener((string value) => {
            // A failed parse leaves temp at 0, so empty text, non-digits or anything outside 0 to
            // 255 sets the peak value to 0 rather than keeping the old one.
            byte.TryParse(value, out byte temp);
            Singleton<ManageData>.instance.pointcloud_Is_peak = temp;
            Debug.Log(Singleton<ManageData>.instance.pointcloud_Is_peak);
        });


        //轨迹显示逻辑
        toggle_showTrajectory.onValueChanged.RemoveAllListeners();
        toggle_showTrajectory.onValueChanged.AddListener((bool value) => {
            Singleton<ManageData>.instance.Is_ShowTrackTrajectory = value;
        });
        toggle_Trajectory_yawrate.onValueChanged.RemoveAllListeners();
        toggle_Trajectory_yawrate.onValueChanged.AddListener((bool value) => {
            Singleton<ManageData>.instance.Is_TrackTrajectory_yawrate = value;
        });


        //障碍物多边形ID显示
        toggle_freespaceObstaclePoly_objID.onValueChanged.RemoveAllListeners();
        toggle_freespaceObstaclePoly_objID.onValueChanged.AddListener((bool value) => {
            Singleton<ManageData>.instance.Is_freespaceObstaclePoly_objID = value;
        });


        //抗锯齿设置
        dropdown_AntiAliasingLevel.onValueChanged.RemoveAllListeners();
        dropdown_AntiAliasingLevel.onValueChanged.AddListener((int value) => {
            // The dropdown index maps to a multisample count: 0 is off, 1 gives 2, 2 gives 4 and 3
            // gives 8. Any other index leaves the current setting.
            switch (value)
            {
                case 0:
                    QualitySettings.antiAliasing = 0;
                    break;
                case 1:
                    QualitySettings.antiAliasing = 2;
                    break;
                case 2:
                    QualitySettings.antiAliasing = 4;
                    break;
                case 3:
                    QualitySettings.antiAliasing = 8;
                    break;
                default:
                    break;
            }
        });


        _selfCarDrawtrajectoryToggle.onValueChanged.RemoveAllListeners();
        _selfCarDrawtrajectoryToggle.onValueChanged.AddListener((bool value) => {
            Singleton<ManageData>.instance.Is_Display_DrawtrajectoryPath = value;
        });



        //语言设置
        _dropdownLanguages.onValueChanged.RemoveAllListeners();
        _dropdownLanguages.onValueChanged.AddListener((int _value) => {
            // The chosen index is kept in ManageData and passed to UpdateDisplay through
            // SingletonManager. It is then saved, so ReadSetConfig restores it on the next run.
            Singleton<ManageData>.instance._LanguagesID = _value;
            //串联程序->合并数据
            SingletonManager.Instance.InvokeMethod("UpdateDisplay", _value);
            //保存设置    
            PlayerPrefs.SetInt("Is_ChangeLanguages", Singleton<ManageData>.instance._LanguagesID);
        });



        //只显示节点0,节点更改之前更改数据
        _radarID_0_Toggle.onValueChanged.RemoveAllListeners();
        _radarID_0_Toggle.onValueChanged.AddListener((bool _value) => {
            // On selects sensor 0 by storing its own ID, and off stores -1; the node 1 toggle
            // below does the same with ID 1.
            if (_value)
            {
                Singleton<ManageData>.instance.pointcloud_sensorDevice_0 = 0;
            }
            else
            {
                Singleton<ManageData>.instance.pointcloud_sensorDevice_0 = -1;
            }
        });
        //只显示节点0不显示节点1
        _radarID_1_Toggle.onValueChanged.RemoveAllListeners();
        _radarID_1_Toggle.onValueChanged.AddListener((bool _value) => {
            if (_value)
            {
                Singleton<ManageData>.instance.pointcloud_sensorDevice_1 = 1;
            }
            else
            {
                Singleton<ManageData>.instance.pointcloud_sensorDevice_1 = -1;
            }
        });

        // Free space obstacle switch: besides setting the flag, it opens or closes the drawing at
        // once through SingletonManager. Setting a Scrollbar's value from code, as
        // Switch_Scrollbar and ReadSetConfig do, raises this event when the value changes, so
        // those paths run this handler too.
        scrollbars[4].onValueChanged.RemoveAllListeners();
        scrollbars[4].onValueChanged.AddListener((float value) =>
        {
            if (scrollbars[4].value < 0.5f)
            {
                Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD = false;
                SingletonManager.Instance.InvokeMethod("CloseFreeSpace_Obstacles");
                Debug.Log("关闭FreeSpace_Obstacles 显示");
            }
            else
            {
                Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD = true;
                SingletonManager.Instance.InvokeMethod("OpenFreeSpace_Obstacles");
                Debug.Log("开启FreeSpace_Obstacles 显示");
            }
        });
        scrollbars[12].onValueChanged.RemoveAllListeners();
        // Free space area switch, which also changes the data feed. Off closes the area and its
        // outline and sends the unsubscribe topic; on reopens both and subscribes again.
        scrollbars[12].onValueChanged.AddListener((float value) =>
        {
            if (scrollbars[12].value < 0.5f)
            {
                Singleton<ManageData>.instance.Is_DisPlay_FreeSpace_Area = false;
                SingletonManager.Instance.InvokeMethod("CloseFreespaceArea");
                SingletonManager.Instance.InvokeMethod("CloseFreespaceArea_outline");
                SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",
                    SubscriberTopicType.unsub_S2C_ResponseFramesFreeSpace);
                Debug.Log("关闭freespace 通行区域显示");
            }
            else
            {
                Singleton<ManageData>.instance.Is_DisPlay_FreeSpace_Area = true;
                SingletonManager.Instance.InvokeMethod("OpenFreespaceArea");
                SingletonManager.Instance.InvokeMethod("OpenFreespaceArea_outline");
                SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",
                SubscriberTopicType.sub_S2C_ResponseFramesFreeSpace);
                Debug.Log("开启freespace 通行区域显示");
            }
        });
        scrollbars[10].onValueChanged.RemoveAllListeners();
        // Accumulated points switch. Off stops accumulation, unsubscribes, replaces the stored
        // frame with a new empty AccuPointDataFrame so old points are dropped, and shows the
        // single frame settings UI. On starts accumulation, subscribes and shows the accumulation
        // settings UI.
        scrollbars[10].onValueChanged.AddListener((float value) =>
        {
            if (scrollbars[10].value < 0.5f)
            {
                Singleton<ManageData>.instance.Is_Display_AccumuationPoint = false;
                SingletonManager.Instance.InvokeMethod("StopAccuPoint");
                SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",
                SubscriberTopicType.unsub_S2C_RadarAccuPoint);
                Singleton<ManageData>.instance._accuPointDataFrame = new AccuPointDataFrame();  //清空
                Debug.Log("关闭AccumuationPoint显示");

                //显示UI，串联Invoke
                SingletonManager.Instance.InvokeMethod("OnSingleSetingUI");


            }
            else
            {
                Singleton<ManageData>.instance.Is_Display_AccumuationPoint = true;
                SingletonManager.Instance.InvokeMethod("StartAccuPoint");
                SingletonManager.Instance.InvokeMethod<object>("subscriberActionEvent",
                SubscriberTopicType.sub_S2C_RadarAccuPoint);
                Debug.Log("开启AccumuationPoint显示");

                //显示UI，串联Invoke
                SingletonManager.Instance.InvokeMethod("OnInstancedAccuSetingUI");


            }
        });


        scrollbars[1].onValueChanged.RemoveAllListeners();
        scrollbars[1].onValueChanged.AddListener((float value) =>
        {
            // Turning tracking boxes off closes them only while Is_DisPlay_Car is also false;
            // turning them on always calls OpenLidarTrackBox.
            if (value < 0.5f)
            {
                Singleton<ManageData>.instance.Is_DisPlay_TrackingBox = false;
                if (!Singleton<ManageData>.instance.Is_DisPlay_Car)
                    SingletonManager.Instance.InvokeMethod("CloseLidarTrackBox");
            }
            else
            {
                Singleton<ManageData>.instance.Is_DisPlay_TrackingBox = true;
                //再次开启需要将closetrackbox的状态关掉
                SingletonManager.Instance.InvokeMethod("OpenLidarTrackBox");
            }
        });

    }

    /// <summary>
    /// Flips a switch: values from 0.5 to 1 become 0 with a grey handle (118,118,118), and values
    /// from 0 to just under 0.5 become 1 with a blue one (0,145,255). Any value outside 0 to 1 only
    /// reruns ALL_Scrollbars_Status. The new value raises the switch's change event, so for
    /// switches 1, 4, 10 and 12 the handlers from Start run right away.
    /// </summary>
    public void Switch_Scrollbar(Scrollbar scrollbar)
    {
        if (scrollbar.value <= 1 && scrollbar.value >= 0.5f)
        {
            scrollbar.value = 0;
            scrollbar.GetComponent<Image>().color = new Color(118f / 255, 118f / 255, 118f / 255);
        }
        else if (scrollbar.value >= 0 && scrollbar.value < 0.5f)
        {
            scrollbar.value = 1;
            scrollbar.GetComponent<Image>().color = new Color(0f / 255, 145f / 255, 255f / 255);
        }
        else
        {
            ALL_Scrollbars_Status();
        }
    }


    /// <summary>
    /// Repaints a switch to match its value: blue for exactly 1, grey for exactly 0, and no change
    /// for anything in between. It then recomputes every ManageData flag from all switches.
    /// </summary>
    public void ISDraw_Scrollbar(Scrollbar scrollbar)
    {
        if (scrollbar.value == 1)
        {
            scrollbar.value = 1;
            scrollbar.GetComponent<Image>().color = new Color(0f / 255, 145f / 255, 255f / 255);
        }
        else if (scrollbar.value == 0)
        {
            scrollbar.GetComponent<Image>().color = new Color(118f / 255, 118f / 255, 118f / 255);
        }
        ALL_Scrollbars_Status();
    }


    public void Hideui(Canvas C)
    {
        // isActiveAndEnabled is false when the canvas is disabled or its GameObject is inactive,
        // so the canvas is disabled only while it can currently show.
        if (C.isActiveAndEnabled)
        {
            C.GetComponent<Canvas>().enabled = false;
        }
    }

    public void Showui(Canvas C)
    {
        // The check also passes when the GameObject is inactive, and enabling the Canvas component
        // alone does not make an inactive object visible.
        if (!C.isActiveAndEnabled)
        {
            C.GetComponent<Canvas>().enabled = true;
        }
    }


    public void SwitchSetingPage(int Index)
    {
        // Exactly one page stays active for an index inside the list; an index outside it, such as
        // -1, hides every page.
        int tempCount = ALLSetingPage.Count;
        for (int i = 0; i < tempCount; i++)
        {
            if (i == Index)
            {
                ALLSetingPage[i].SetActive(true);
            }
            else
            {
                ALLSetingPage[i].SetActive(false);
            }
        }
    }
    #region 参数联动记录显示
    //参数调整
    private void ALL_Scrollbars_Status()
    {
        //Car
        if (scrollbars[0].value < 0.5f) //从1切换到0 关闭
        {
            // Each switch maps to one ManageData flag with 0.5 as the split, so a halfway value
            // counts as on. Switches 7 and 8 are saved and restored but are not mapped to a flag
            // here.
            Singleton<ManageData>.instance.Is_DisPlay_Car = false;
        }
        else //从0切换到1 打开
        {
            Singleton<ManageData>.instance.Is_DisPlay_Car = true;
        }
        //Track
        if (scrollbars[1].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_TrackingBox = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_TrackingBox = true;
        }
        //Cloud
        if (scrollbars[2].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_Cloud = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_Cloud = true;
        }
        //Track 0
        if (scrollbars[3].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_TrackingBox_type0 = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_TrackingBox_type0 = true;
        }
        //Free_Obj
        if (scrollbars[4].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD = false;

        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD = true;
        }
        //Car0
        if (scrollbars[5].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_Car0 = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_Car0 = true;
        }
        //透明
        if (scrollbars[6].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_TransparencyCar = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_TransparencyCar = true;
        }

        //拟合面
        if (scrollbars[9].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_Display_Cloud_fitter = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_Display_Cloud_fitter = true;
        }
        //累计点云
        if (scrollbars[10].value < 0.5f)
        {
            // Accumulated and single frame display are always set opposite, so exactly one of the
            // two is on.
            Singleton<ManageData>.instance.Is_Display_AccumuationPoint = false;
            Singleton<ManageData>.instance.Is_Display_SingleFramePoint = true;

        }
        else
        {
            Singleton<ManageData>.instance.Is_Display_AccumuationPoint = true;
            Singleton<ManageData>.instance.Is_Display_SingleFramePoint = false;
        }

        //网络连接标签
        if (scrollbars[11].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_Display_NetWorkServerConnect = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_Display_NetWorkServerConnect = true;
        }
        //Free_Area
        if (scrollbars[12].value < 0.5f)
        {
            Singleton<ManageData>.instance.Is_DisPlay_FreeSpace_Area = false;
        }
        else
        {
            Singleton<ManageData>.instance.Is_DisPlay_FreeSpace_Area = true;
        }
        //语言选择
        if (_dropdownLanguages.value == 0)
        {
            // Only language indices 0 and 1 are resent to UpdateDisplay; any other dropdown value
            // sends nothing here.
            SingletonManager.Instance.InvokeMethod("UpdateDisplay", 0);
        }
        if (_dropdownLanguages.value == 1)
        {
            SingletonManager.Instance.InvokeMethod("UpdateDisplay", 1);
        }
    }
    /// <summary>
    /// Saves switch id under its tempkey name. The value goes through its string form into an int,
    /// so 1 saves 1 and 0 saves 0, while a fraction such as 0.5 fails to parse and saves 0. An id
    /// with no tempkey entry throws.
    /// </summary>
    public void SaveSetConfig(int id)
    {
        int.TryParse(scrollbars[id].value.ToString(), out int a);
        PlayerPrefs.SetInt(tempkey[id], a);
    }
    /// <summary>
    /// A missing key reads as 0, so an absent setting means off. Each assignment that changes a
    /// switch fires its change event, so switches 1, 4, 10 and 12 also run their Start handlers
    /// here.
    /// </summary>
    private void ReadSetConfig()
    {
        //滑动条
        scrollbars[0].value = PlayerPrefs.GetInt("Is_DisPlay_Car");
        scrollbars[1].value = PlayerPrefs.GetInt("Is_DisPlay_TrackingBox");
        scrollbars[2].value = PlayerPrefs.GetInt("Is_DisPlay_Cloud");
        scrollbars[3].value = PlayerPrefs.GetInt("Is_DisPlay_TrackingBox_type0");
        scrollbars[4].value = PlayerPrefs.GetInt("Is_DisPlay_FreeSpace");
        // Assigning a value equal to the current one raises no change event, so a stored on state
        // opens the obstacles here directly.
        if (scrollbars[4].value > 0.5f)
        {
            SingletonManager.Instance.InvokeMethod("OpenFreeSpace_Obstacles");
        }

        // The language dropdown restored below raises its listener when the value differs, which
        // saves the same ID back to PlayerPrefs.
        scrollbars[5].value = PlayerPrefs.GetInt("Is_DisPlay_Car0");
        scrollbars[6].value = PlayerPrefs.GetInt("Is_TransparencyCar");
        scrollbars[7].value = PlayerPrefs.GetInt("Is_DisPlay_PointColor");
        scrollbars[8].value = PlayerPrefs.GetInt("Is_DisPlay_JsonData");
        scrollbars[9].value = PlayerPrefs.GetInt("Is_Display_Cloud_fitter");
        scrollbars[10].value = PlayerPrefs.GetInt("Is_Display_AccumuationPoint");
        scrollbars[11].value = PlayerPrefs.GetInt("Is_Display_NetWorkServerConnect");
        scrollbars[12].value = PlayerPrefs.GetInt("Is_DisPlay_FreeSpaceArea");
        //灵活选择
        _dropdownLanguages.value = PlayerPrefs.GetInt("Is_ChangeLanguages");
        Debug.Log("读取存档");
    }
    #endregion

}
