/*
 * Drives playback of recorded bin files listed in ManageData's file info array. Start wires the
 * buttons: one toggles the bin list, one switches between single-bin looping and sequential
 * playback, and two step backward or forward through the array with wraparound. Each step goes
 * through SendBinEvent, which requests the file through the singleton manager and stores its
 * camera frame range in ManageData. SendBinEvent then passes the file to CurrentSelect, which
 * shows its name and sets the current index. ChangeBinPlayMode hands the manager either
 * SingleBinLoopPlay or AllBinLoopPlay under "invokeOnlyone", and Start also registers
 * CurrentSelect and ChangeBinPlayMode with the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DataSpace;

/// <summary>
/// 单Bin 管理
/// </summary>
public class SetingSingleBinProperty : UIDrag
{
    [Header("Bin list")]
    public Button button_Binlist;
    public GameObject binlistUI;

    [Header("play mode")]
    public Button button_playMode;

    public Sprite sprite_Single;
    public Sprite sprite_Order;

    public Text text_PlayMode;

    public Text text_CurrentCotent;

    [Header("上一个bin")]
    public Button button_lastBin;

    [Header("下一个bin")]
    public Button button_nextBin;


    private SingleFileInfo singleFileInfo;

    /// <summary>
    /// Current position used by the step buttons and both play modes; CurrentSelect overwrites it
    /// with the selected file's fileId.
    /// </summary>
    private int binindex_ID = 0;
    /// <summary>
    /// 无限单bin回放
    /// </summary>
    bool isswitchMode = true;
    
    void Start()
    {
        button_Binlist.onClick.RemoveAllListeners();
        button_Binlist.onClick.AddListener(()=> 
        {
            if (binlistUI.activeInHierarchy)
                binlistUI.SetActive(false);
            else
                binlistUI.SetActive(true);
        });

        button_playMode.onClick.RemoveAllListeners();
        button_playMode.onClick.AddListener(() =>
        {
            // The mode starts as single-bin looping, so the first click switches to sequential
            // playback.
            isswitchMode = !isswitchMode;
            if (isswitchMode)
            {
                button_playMode.GetComponent<Image>().sprite = sprite_Single;
                text_PlayMode.text = "单bin循环";
            }
            else
            {
                button_playMode.GetComponent<Image>().sprite = sprite_Order;
                text_PlayMode.text = "顺序回放";
            }
            ChangeBinPlayMode();
        });

        button_lastBin.onClick.RemoveAllListeners();
        button_lastBin.onClick.AddListener(() => 
        {
            if (Singleton<ManageData>.instance._singleFileInfoArr.fileInfo != null)
            {
                // Adding the size before the modulo keeps the result non-negative; with size 4 and
                // index 0 this gives (0 - 1 + 4) % 4 = 3.
                binindex_ID = (binindex_ID - 1 + Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize) % Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize;
                SendBinEvent(Mathf.Abs(binindex_ID));
                Debug.Log("上一个：" + Mathf.Abs(binindex_ID).ToString());
            }
        });
        button_nextBin.onClick.RemoveAllListeners();
        button_nextBin.onClick.AddListener(() => 
        {
            if (Singleton<ManageData>.instance._singleFileInfoArr.fileInfo != null)
            {
                // Wraps past the last file back to the first; with size 4 and index 3 this gives
                // 0.
                binindex_ID = (binindex_ID + 1) % Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize;
                SendBinEvent(Mathf.Abs(binindex_ID));
                Debug.Log("下一个：" + Mathf.Abs(binindex_ID).ToString());
            }
        });

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<object>(CurrentSelect);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ChangeBinPlayMode);

        // Registers the handler for the starting mode, single-bin looping, before any button is
        // pressed.
        ChangeBinPlayMode();
    }

    /// <summary>
    /// 发送bin数据播放类型
    /// </summary>
    /// <param name="index"></param>
    private void SendBinEvent(int index)
    {
        if (Singleton<ManageData>.instance._singleFileInfoArr.fileInfo != null)
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("RequestSinglePathFiles", Singleton<ManageData>.instance._singleFileInfoArr.fileInfo[index]);


            // frameStartIndex takes the file's first camera frame id, and frameCount takes its
            // last camera frame id.
            Singleton<ManageData>.instance._frameCount = new FrameCount
            {
                frameStartIndex = Singleton<ManageData>.instance._singleFileInfoArr.fileInfo[index].fileBeginCamFrameId,
                frameCount = Singleton<ManageData>.instance._singleFileInfoArr.fileInfo[index].fileEndCamFrameId
            };



            // Updates the name label and resets binindex_ID to this file's fileId.
            CurrentSelect(Singleton<ManageData>.instance._singleFileInfoArr.fileInfo[index]);
        }
    }

    private void CurrentSelect(object obj)
    {
        if (obj is SingleFileInfo)
        {
            singleFileInfo = (SingleFileInfo)obj;
            // Only the first fileNameLen characters of the fileName buffer form the shown name.
            text_CurrentCotent.text = new string(singleFileInfo.fileName, 0, singleFileInfo.fileNameLen);
            
            binindex_ID = singleFileInfo.fileId;
            Debug.Log("binindex_ID:"+ binindex_ID.ToString());
        }
    }

    /// <summary>
    /// 初始化UI数据
    /// </summary>
    public void restInitContentUI()
    {
        text_CurrentCotent.text = "";
    }

    /// <summary>
    /// 改变播放模式
    /// </summary>
    void ChangeBinPlayMode()
    {
        if (isswitchMode)
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<System.Action>("invokeOnlyone",SingleBinLoopPlay);
        else
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<System.Action>("invokeOnlyone", AllBinLoopPlay);
    }

    /// <summary>
    /// 单个bin
    /// </summary>
    void SingleBinLoopPlay()
    {
        // Replays the current file without changing the index.
        SendBinEvent(binindex_ID);
        Debug.Log("单bin回放 index :" + binindex_ID.ToString());
    }

    /// <summary>
    /// 全部bin
    /// </summary>
    void AllBinLoopPlay()
    {
        // Advances one file with wraparound before sending, so each call plays the next file in
        // the array.
        binindex_ID = (binindex_ID + 1) % Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize; ;
        SendBinEvent(binindex_ID);
        Debug.Log("Allbin顺序回放 index:" + binindex_ID.ToString());
    }

}
