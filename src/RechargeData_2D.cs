/*
 * Fill-back panel. Four input fields write frame and radar start and end values into startCommand
 * as they are typed. Start copies the command into ManageData and invokes the fill-back request,
 * and Stop sends RequestStatus with 5. Each tracking-box callback reads fileState from the
 * fill-back response, then either shows the returned frame ranges or hides them with an error
 * message. After that it refreshes the recording status text. The record button flips isswitch and
 * sends RequestRecorder with Recorder.Recording or Recorder.RecordingEnd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DataSpace;

//充值-填充数据
public class RechargeData_2D : MonoBehaviour
{

    public Text text_startVideo;
    public Text text_endVideo;
    public Text text_startRader;
    public Text text_endRader;

    public InputField inputField_startVideo;
    public InputField inputField_endVideo;
    public InputField inputField_startRader;
    public InputField inputField_endRader;

    public Text textError;

    //UI填充数据根节点
    public GameObject uiParentObj;

    /// <summary>
    /// Holds the range as edited field by field. It is handed over only when Start is pressed.
    /// </summary>
    FillBackStartCommand startCommand;


    public Button button_Start;
    public Button button_Stop;

    [Header("录制")]
    public Text textStatus;
    public Button button_Recorder;
    public Sprite sprite_Recordering;
    public Sprite sprite_Recordeend;
    public Image image_flage;
    bool isswitch = false;


    void Start()
    {
        InitRestRechargeRecorderUI();

        Feature_TrackIngBoxID.OnCallBackTrackingBox += ShowRechargeinfo;

        inputField_startVideo.onValueChanged.RemoveAllListeners();
        inputField_startVideo.onValueChanged.AddListener(delegate (string value) {

            int startVideo;
            // Text that is empty or not a number sets the field to 0. For example, clearing the
            // box resets frameStart to 0.
            int.TryParse(value, out startVideo);
            startCommand.frameStart = startVideo;
        });


        inputField_endVideo.onValueChanged.RemoveAllListeners();
        inputField_endVideo.onValueChanged.AddListener(delegate (string value) {

            int startVideo;
            int.TryParse(value, out startVideo);
            startCommand.frameEnd = startVideo;
        });

        inputField_startRader.onValueChanged.RemoveAllListeners();
        inputField_startRader.onValueChanged.AddListener(delegate (string value) {

            int startVideo;
            int.TryParse(value, out startVideo);
            startCommand.radarIdStart = startVideo;
        });


        inputField_endRader.onValueChanged.RemoveAllListeners();
        inputField_endRader.onValueChanged.AddListener(delegate (string value) {

            int startVideo;
            int.TryParse(value, out startVideo);
            startCommand.radarIdEnd = startVideo;
        });


        button_Start.onClick.RemoveAllListeners();
        button_Start.onClick.AddListener(delegate {
            // Stored in ManageData before the request is invoked, so the request can read the
            // latest range there.
            Singleton<ManageData>.instance.fillBackStartCommand = startCommand;
            SingletonManager.Instance.InvokeMethod("RequestfillBackStartCommand");
        });


        button_Stop.onClick.RemoveAllListeners();
        button_Stop.onClick.AddListener(delegate {
            SingletonManager.Instance.InvokeMethod<int>("RequestStatus", 5);

        });


        //录制
        button_Recorder.onClick.RemoveAllListeners();
        button_Recorder.onClick.AddListener(delegate {
            isswitch = !isswitch;
            if (isswitch)
            {
                //更改状态
                SingletonManager.Instance.InvokeMethod<int>("RequestRecorder", Recorder.Recording);

                image_flage.sprite = sprite_Recordering;
                // The colors here are the reverse of OnlineData_2D: white while recording and red
                // once ended.
                image_flage.color = Color.white;
            }
            else
            {

                //更改状态
                SingletonManager.Instance.InvokeMethod<int>("RequestRecorder", Recorder.RecordingEnd);

                image_flage.sprite = sprite_Recordeend;
                image_flage.color = Color.red;
            }
        });
    }

    void InitRestRechargeRecorderUI()
    {
        //初始化
         isswitch = false;
        image_flage.sprite = sprite_Recordeend;
        image_flage.color = Color.red;
    }

    void ShowRechargeRecorderStatus()
    {
        // Status text here is Chinese only and does not check the language setting. An unmatched
        // ID blanks it.
        switch (Singleton<ManageData>.instance._recorder.recorderID)
        {
            case Recorder.Recording:
                textStatus.text = "录制中。。。";
                break;
            case Recorder.RecordingEnd:
                textStatus.text = "录制结束";
                break;
            case Recorder.RecordingFailure:
                textStatus.text = "录制失败";
                break;

            default:
                textStatus.text = "";
                break;
        }
    }

    void ShowRechargeinfo()
    {
        // State 0 shows the ranges, states 1 to 3 hide them with a message, and any other value
        // leaves both the panel and textError unchanged.
        switch (Singleton<ManageData>.instance._fillBackResponsePathFiles.fileState)
        {
            case 0:
                ShowUI();
                textError.text = "";
                break;

            case 1:
                HideUI();
                textError.text = "目录不存在";
                break;
            case 2:
                HideUI();
                textError.text = "点云bin不存在";
                break;
            case 3:
                HideUI();
                textError.text = "数据不存在";
                break;

            default:
                break;
        }

        //show recorder status
        ShowRechargeRecorderStatus();
    }

    void ShowUI()
    {
        uiParentObj.SetActive(true);
        // Shows the ranges from the response, which can differ from what was typed into the input
        // fields.
        text_startVideo.text = "视频起始帧：" + Singleton<ManageData>.instance._fillBackResponsePathFiles.frameStart.ToString();
        text_endVideo.text = "视频结束帧：" + Singleton<ManageData>.instance._fillBackResponsePathFiles.frameEnd.ToString();

        text_startRader.text = "雷达起始帧：" + Singleton<ManageData>.instance._fillBackResponsePathFiles.radarIdStart.ToString();
        text_endRader.text = "雷达结束帧：" + Singleton<ManageData>.instance._fillBackResponsePathFiles.radarIdEnd.ToString();

    }

    void HideUI()
    {

        // activeInHierarchy is false when a parent is inactive, so in that case the root is left
        // active in itself.
        if (uiParentObj.activeInHierarchy)
        {
            uiParentObj.SetActive(false);
        }
        
    }

    void OnDestroy()
    {
        // Removes the static subscription made in Start.
        Feature_TrackIngBoxID.OnCallBackTrackingBox -= ShowRechargeinfo;
    }

}
