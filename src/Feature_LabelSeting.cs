/*
 * Drives the label popup. It reads the toggle groups and text fields into shared ManageData flags
 * and a LabelConfig, sends that config through SingletonManager's "RequestLabelConfig", and fills
 * the same widgets back from a response config. GetAllSelectLabel recomputes four completion flags
 * (car type, weather, remark, road), which requestLabel, EnterCloseLabelCanvas and SwitchModePopup
 * then read. Open, close and popup actions go through SingletonManager, and two delayed steps are
 * scheduled with Invoke by method name.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
public class Feature_LabelSeting : Feature_LabelRead
{
    public Canvas canvas;
    public ScrollRect scrollRect;

    [Header("姓名")]
    public InputField inputField_name;
    [Header("地点")]
    public InputField inputField_place;
    [Header("备注")]
    public InputField inputField_remark;
    [Header("硬件版本")]
    public InputField inputField_hardwareVersion;
    [Header("硬件编码")]
    public InputField inputField_hardwareCoding;
    [Header("安装信息")]
    public InputField inputField_installInfo;

    /// <summary>
    /// Filled field by field in requestLabel, then assigned to ManageData._labelConfig.
    /// </summary>
    private DataSpace.LabelConfig labelConfig;
    // Start is called before the first frame update
    void Start()
    {
        // GetAllSelectLabel runs once before the key-to-toggle cache is built. That cache must
        // exist before LoadAllLabelInfo or RestUnSelectToggle use it.
        GetAllSelectLabel();
        InitReadAllLabelToggle();
        // Registers these handlers with SingletonManager, which lets it reach even the private
        // RecorderOpenLabelCanvas.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenLabelCanvas);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseLabelCanvas);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CarTypeitemDisable);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CarTypeitemEnable);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RecorderOpenLabelCanvas);
    }

    /// <summary>
    /// 打开轮询读取标签 并显示标签页
    /// </summary>
    public void OpenLabelCanvas()
    {
        // Marks the page as open so that EnterCloseLabelCanvas takes its immediate-close branch.
        // Both open methods put the scroll view at the top (normalized position 1) with the
        // content at its origin.
        Singleton<ManageData>.instance._locationLabelPageOpen = true;
        canvas.gameObject.SetActive(true);
        scrollRect.verticalNormalizedPosition = 1f;
        scrollRect.content.anchoredPosition3D = Vector3.zero;
        Debug.Log("显示label弹窗");

    }

    /// <summary>
    /// Same display and scroll reset as OpenLabelCanvas, but _locationLabelPageOpen is left
    /// unchanged. If that flag was false, a later EnterCloseLabelCanvas follows the delayed,
    /// recording-ending branch.
    /// </summary>
    private void RecorderOpenLabelCanvas()
    {
        canvas.gameObject.SetActive(true);
        scrollRect.verticalNormalizedPosition = 1f;
        scrollRect.content.anchoredPosition3D = Vector3.zero;

    }

    public void CloseLabelCanvas()
    {
        Singleton<ManageData>.instance._locationLabelPageOpen = false;
        canvas.gameObject.SetActive(false);
        
        // Closing also sends RecordingEnd through "RequestRecorder" only when
        // _locationRecordingClose is set.
        if(Singleton<ManageData>.instance._locationRecordingClose)
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestRecorder", DataSpace.Recorder.RecordingEnd);
        }
    }

    /// <summary>
    /// 不是独立标签功能强行记录
    /// </summary>
    public void EnterCloseLabelCanvas()
    {
        // Both branches need title 0 (the one CarTypeitemDisable hides) to be inactive and all
        // four flags from GetAllSelectLabel to be true. If OpenLabelCanvas opened the page, it
        // closes at once. Otherwise _locationRecordingClose must also be set, and DelayClose runs
        // 0.5 s later to close the page and end the recording.
        if (Singleton<ManageData>.instance._locationLabelPageOpen)
        {
            if (All_TitleObjs[0].activeInHierarchy == false && Singleton<ManageData>.instance.isSelectCarTypeitem == true&& Singleton<ManageData>.instance.isSelectWeatherTypeitem==true && Singleton<ManageData>.instance.isRemarkNULL == true && Singleton<ManageData>.instance.isSelectRoadTypeitem == true)
            {  
                canvas.gameObject.SetActive(false);
                Singleton<ManageData>.instance._locationLabelPageOpen = false;
            }
        }
        else
        {
            if (All_TitleObjs[0].activeInHierarchy == false && Singleton<ManageData>.instance.isSelectCarTypeitem == true&& Singleton<ManageData>.instance.isSelectWeatherTypeitem==true && Singleton<ManageData>.instance.isRemarkNULL == true && Singleton<ManageData>.instance.isSelectRoadTypeitem == true&& Singleton<ManageData>.instance._locationRecordingClose==true)
            {
                // Invoke finds DelayClose by its name, so renaming that method stops the delayed
                // close without a compile error.
                Invoke("DelayClose",0.5f);
            }
        }

    }

    void DelayClose()
    {
        canvas.gameObject.SetActive(false);
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("RequestRecorder", DataSpace.Recorder.RecordingEnd);
        Singleton<ManageData>.instance._locationLabelPageOpen = false;
    }

    public void requestLabel()
    {
        // Refreshes the completion flags first, since the send decision below depends on them.
        GetAllSelectLabel();
        Debug.Log("设置label");
        //整合标签数据
        string labelstr = JsonConvert.SerializeObject(Singleton<ManageData>.instance.SetingLabel);

        //label 弹窗输入框内容
        labelConfig.name_len = Encoding.UTF8.GetBytes(inputField_name.text).Length;
        labelConfig.name = inputField_name.text.Trim().ToCharArray();
        Debug.Log("name_len:" + labelConfig.name_len);

        labelConfig.place_len = Encoding.UTF8.GetBytes(inputField_place.text).Length;
        labelConfig.place = inputField_place.text.Trim().ToCharArray();
        Debug.Log("place_len:" + labelConfig.place_len);

        labelConfig.remarks_len = Encoding.UTF8.GetBytes(inputField_remark.text).Length;
        labelConfig.remarks = inputField_remark.text.Trim().ToCharArray();
        Debug.Log("remarks_len:" + labelConfig.remarks_len);

        labelConfig.hardwareVersion_len = Encoding.UTF8.GetBytes(inputField_hardwareVersion.text).Length;
        labelConfig.hardwareVersion = inputField_hardwareVersion.text.Trim().ToCharArray();

        // Here the length is counted after Trim, unlike the other fields.
        labelConfig.hardwareCoding_len =Encoding.UTF8.GetBytes( inputField_hardwareCoding.text.Trim()).Length;
        labelConfig.hardwareCoding = inputField_hardwareCoding.text.Trim().ToCharArray();

        labelConfig.installinfo_len = Encoding.UTF8.GetBytes(inputField_installInfo.text).Length;
        labelConfig.installInfo = inputField_installInfo.text.Trim().ToCharArray();

        // labeldata is the JSON of ManageData.SetingLabel, measured in UTF-8 bytes the same way.
        labelConfig.labeldata_len = Encoding.UTF8.GetBytes(labelstr).Length;
        labelConfig.labeldata = labelstr.Trim().ToCharArray();
        Debug.Log("labeldata_len:" + labelConfig.labeldata_len);

        Singleton<ManageData>.instance._labelConfig = labelConfig;

        // When isignoreSelect is true, the config is sent only once all four completion flags
        // hold. When it is false, the config is always sent.
        if (Singleton<ManageData>.instance.isignoreSelect)
        {
            if (Singleton<ManageData>.instance.isSelectCarTypeitem == true&& Singleton<ManageData>.instance.isSelectWeatherTypeitem==true&& Singleton<ManageData>.instance.isRemarkNULL == true && Singleton<ManageData>.instance.isSelectRoadTypeitem == true)
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestLabelConfig");
            }
        }
        else
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestLabelConfig");
        }

        Debug.Log(JsonConvert.SerializeObject(labelConfig));
    }


    /// <summary>
    /// 从本地获得当前选中的Item 并检查不可忽略的是否完成 
    /// </summary>
    void GetAllSelectLabel()
    {
        // All four flags start false and are only ever set true below, so each call reflects just
        // the current selections and remark text.
        Singleton<ManageData>.instance.isSelectCarTypeitem = false;
        Singleton<ManageData>.instance.isSelectWeatherTypeitem = false;
        Singleton<ManageData>.instance.isRemarkNULL = false;
        Singleton<ManageData>.instance.isSelectRoadTypeitem = false;
        int count = All_LabelToggleBase.Count;
        for (int i = 0; i < count; i++)
        {
            if (All_LabelToggleBase[i] != null)
            {
                // Each non-null base runs its LabelProperty.SelectToggle before the fixed-index
                // checks below.
                All_LabelToggleBase[i].GetComponent<LabelProperty>().SelectToggle();
            }
        }
        // Fixed group positions: base 4 (first 10 toggles) gives car type, base 7 (first 6)
        // weather, and bases 10 (first 2) and 11 (first 7) road. Each AllSelectLabel list must
        // hold at least that many toggles, or the indexing throws.
        for(int i= 0;i<10;i++)
        {
            if (All_LabelToggleBase[4].GetComponent<LabelProperty>().AllSelectLabel[i].isOn)
            {
                Singleton<ManageData>.instance.isSelectCarTypeitem = true;
            }
        }

        for (int i = 0; i < 6; i++)
        {
            if (All_LabelToggleBase[7].GetComponent<LabelProperty>().AllSelectLabel[i].isOn)
            {
                Singleton<ManageData>.instance.isSelectWeatherTypeitem= true;
            }
        }
        
        // Set true whenever the remark field has any text, even spaces only.
        if(inputField_remark.text.Length>0)
        {
            Singleton<ManageData>.instance.isRemarkNULL= true;
        }
    
        for (int i = 0; i < 2; i++)
        {
            if (All_LabelToggleBase[10].GetComponent<LabelProperty>().AllSelectLabel[i].isOn)
            {
                Singleton<ManageData>.instance.isSelectRoadTypeitem= true;
            }
        }

        // Base 11 feeds the same road flag as base 10, so a selection in either group satisfies
        // it.
        for (int i = 0; i < 7; i++)
        {
            if (All_LabelToggleBase[11].GetComponent<LabelProperty>().AllSelectLabel[i].isOn)
            {
                Singleton<ManageData>.instance.isSelectRoadTypeitem = true;
            }
        }
    }

    #region 显示控制
    /// <summary>
    /// 隐藏汽车类型标签
    /// </summary>
    public void CarTypeitemDisable()
    {
        // Hiding title 0 is one of the conditions EnterCloseLabelCanvas needs before it closes.
        // SwitchModePopup shows popup 1 only while base 4 is active.
        All_TitleObjs[0].SetActive(false);
        All_LabelToggleBase[4].gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示汽车类型标签
    /// </summary>
    public void CarTypeitemEnable()
    {
        All_TitleObjs[0].SetActive(true);
        All_LabelToggleBase[4].gameObject.SetActive(true);
    }
    #endregion

    public void UpdateAllLabelToggle()
    {
        // Invoke looks up LoadAllLabelInfo by name and runs it 0.2 s later.
        Invoke("LoadAllLabelInfo", 0.2f);
    }
    void LoadAllLabelInfo()
    {
        var _tempName = "";

        var _tempPlace = "";

        var _tempRemarks = "";

        var _tempHardwareVersion = "";

        var _tempHardwareCoding = "";

        var _tempInstallinfo = "";

        var _tempLabeldata = new List<string>();

        // A null name is treated as no response, so every field becomes empty and no toggle
        // changes. Otherwise each field is rebuilt from the first *_len chars of its array, and
        // this throws if a length exceeds its array.
        if(Singleton<ManageData>.instance._responseLabelConfig.name!=null)
        {
            _tempName = new string(Singleton<ManageData>.instance._responseLabelConfig.name,0,Singleton<ManageData>.instance._responseLabelConfig.name_len);
            _tempPlace = new string(Singleton<ManageData>.instance._responseLabelConfig.place, 0, Singleton<ManageData>.instance._responseLabelConfig.place_len);
            _tempRemarks = new string(Singleton<ManageData>.instance._responseLabelConfig.remarks, 0, Singleton<ManageData>.instance._responseLabelConfig.remarks_len);
            _tempHardwareVersion = new string(Singleton<ManageData>.instance._responseLabelConfig.hardwareVersion, 0, Singleton<ManageData>.instance._responseLabelConfig.hardwareVersion_len);
            _tempHardwareCoding = new string(Singleton<ManageData>.instance._responseLabelConfig.hardwareCoding, 0, Singleton<ManageData>.instance._responseLabelConfig.hardwareCoding_len);
            _tempInstallinfo = new string(Singleton<ManageData>.instance._responseLabelConfig.installInfo , 0, Singleton<ManageData>.instance._responseLabelConfig.installinfo_len );
            // labeldata is parsed as a JSON array of cache keys such as "K-2", the format
            // InitReadAllLabelToggle builds.
            _tempLabeldata = JsonConvert.DeserializeObject<List<string>>(new string(Singleton<ManageData>.instance._responseLabelConfig.labeldata, 0, Singleton<ManageData>.instance._responseLabelConfig.labeldata_len));
        }
        inputField_name.text = _tempName;
        inputField_place.text = _tempPlace;
        inputField_remark.text = _tempRemarks;
        inputField_hardwareVersion.text = _tempHardwareVersion;
        inputField_hardwareCoding.text = _tempHardwareCoding;
        inputField_installInfo.text = _tempInstallinfo;

        if (_tempLabeldata != null)
        {
            for (var i = 0; i < _tempLabeldata.Count; i++)
            {
                // Only the listed toggles are switched on and the rest keep their state. A key
                // missing from AllToggleCache throws KeyNotFoundException.
                AllToggleCache[_tempLabeldata[i]].isOn = true;
            }
        }
    }
    /// <summary>
    /// 默认选项
    /// </summary>
    public void DefaultOption()
    {
        // With remark text plus the first toggle of bases 4, 7 and 10 switched on, the next
        // GetAllSelectLabel sets all four completion flags true.
        inputField_remark.text = "临时测试数据";
        All_LabelToggleBase[4].GetComponent<LabelProperty>().AllSelectLabel[0].isOn = true;
        All_LabelToggleBase[7].GetComponent<LabelProperty>().AllSelectLabel[0].isOn = true;
        All_LabelToggleBase[10].GetComponent<LabelProperty>().AllSelectLabel[0].isOn = true;
    }

    /// <summary>
    /// 重置未选中的toggle
    /// </summary>
    public void RestUnSelectToggle()
    {
        // Setting isOn while enumerating Keys is allowed because it changes the toggles, not the
        // dictionary.
        foreach(string toggleKey in AllToggleCache.Keys)
        {
            AllToggleCache[toggleKey].isOn = false;
        }

        // After every toggle is cleared, toggle 2 of base 3 is switched back on as the reset
        // state.
        All_LabelToggleBase[3].GetComponent<LabelProperty>().AllSelectLabel[2].isOn = true;
    }
    /// <summary>
    /// 重置个人信息
    /// </summary>
    public void RestUserinfo()
    {
        inputField_name.text = "";
        inputField_place.text = "";
        inputField_remark.text = "";
        inputField_hardwareVersion.text = "";
        inputField_hardwareCoding.text = "";
        inputField_installInfo.text = "";
    }

    /// <summary>
    /// 切换模式弹窗
    /// </summary>
    public void SwitchModePopup()
    {
        var message = "本地状态：";
        // The decisions below use the flags from the last GetAllSelectLabel call, since this
        // method does not refresh them.
        var sys_status = Singleton<ManageData>.instance._locationSysStatus;
        Debug.Log(message + sys_status.mode);
        // Popup 1 needs base 4 shown, status mode 1 and all four flags true.
        if (All_LabelToggleBase[4].activeInHierarchy && Singleton<ManageData>.instance._locationSysStatus.mode == 1&& Singleton<ManageData>.instance.isSelectCarTypeitem == true && Singleton<ManageData>.instance.isSelectWeatherTypeitem == true && Singleton<ManageData>.instance.isRemarkNULL == true && Singleton<ManageData>.instance.isSelectRoadTypeitem == true)
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 1);
        }
        // Popup 2 is sent whenever any flag is false, whatever the mode.
        if (Singleton<ManageData>.instance.isSelectCarTypeitem == false || Singleton<ManageData>.instance.isSelectWeatherTypeitem == false|| Singleton<ManageData>.instance.isRemarkNULL == false|| Singleton<ManageData>.instance.isSelectRoadTypeitem == false)
        {   
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 2);
        }
        // These are separate ifs, so one call can send several popups. In mode 5 with
        // isignoreSelect false and the weather flag false, popup 2 is sent and then popup 4. With
        // isignoreSelect true, popup 2 is sent twice.
        if (Singleton<ManageData>.instance._locationSysStatus.mode == 5)
        {
            if (Singleton<ManageData>.instance.isignoreSelect)
            {
                if (Singleton<ManageData>.instance.isSelectCarTypeitem == true&& Singleton<ManageData>.instance.isSelectWeatherTypeitem==true&& Singleton<ManageData>.instance.isRemarkNULL == true && Singleton<ManageData>.instance.isSelectRoadTypeitem == true)
                {
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 4);
                }
                else
                {
                    MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 2);
                }
                
            }
            else
            {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<int>("Switch_Popup", 4);
            }
        }
    }


}
