/*
 * Registers request handlers with SingletonManager so other components can trigger commands to the
 * backend through it. Each handler builds a DataSpace struct, or raw text, and turns it into bytes
 * with DataParser.StructToBytes. It then passes a topic string and the bytes to sendData, which
 * invokes the manager entry named "ZMQSendMoreData". Several request structs are fields reused
 * across calls, so a field that a call does not set keeps its last value, or its default before
 * any call. Start must have run before any handler is reached through the manager.
 */
using System;
using System.Text;
using UnityEngine;
using DataSpace;
using Google.Protobuf;
public class SendDataMethod : MonoBehaviour
{
    /// <summary>
    /// These request objects live for the component's lifetime. Each handler overwrites only the
    /// members it sets before serializing.
    /// </summary>
    private DataSpace.SysStatus sysStatus;
    private RequestPathFiles requestPathFiles;
    private FrameCount frameCount;
    private RequestFramesCurrent requestFramesCurrent;
    private Recorder recorder;
    private PlayBackStatus playBackStatus;
    private KeyValueStatus keyValueStatus;
    // Start is called before the first frame update
    void Start()
    {
        // Handlers are registered by delegate signature. The two RequestPlayBackStatus overloads
        // are attached separately, one with no arguments and one taking an int.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestStatus);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<string>(RequestPathFiles);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestFrameCount);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestFramesCurrent);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<string>(RequestSetLabel);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestLabelConfig);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestRecorder);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestPlayBackStatus);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestPlayBackStatus);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestPlayBackSectionData);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestKeyValueStatus);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestfillBackStartCommand);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(RequestPageStatus);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<float>(RequestPlayRate);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(RequestFeatureCommand);
        // These two take System.Object and check the runtime type. Any argument of another type is
        // ignored without sending anything.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<System.Object>(RequestSinglePathFiles);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<System.Object>(RequestClipDataSavePath);
    }

    /// <summary>
    /// 向gdc发送请求clipData的保存路径
    /// </summary>
    /// <param name="pathfiles"></param>
    private void RequestClipDataSavePath(System.Object pathfiles)
    {
        if (pathfiles is DataSpace.RequestPathFiles)
        {
            DataSpace.RequestPathFiles request = (RequestPathFiles)pathfiles;
            sendData("C2S_ClipDataSavePath", DataParser.StructToBytes(request));
            // Logs only the first pathLen characters of the path array.
            Debug.Log("Send ClipDataSavePath:" + new string(request.path, 0, request.pathLen));
        }
    }

    /// <summary>
    /// 向gdc发送特性切换命令
    /// </summary>
    /// <param name="command"></param>
    private void RequestFeatureCommand(int command)
    {
        DataSpace.RequestFeatureCommand request = new DataSpace.RequestFeatureCommand();
        request.Command = command;
        sendData("C2S_RequestFeatureCommand", DataParser.StructToBytes(request));
    }

    /// <summary>
    /// 向gdc发送数据播放中的速率
    /// </summary>
    /// <param name="rate"></param>
    private void RequestPlayRate(float rate)
    {
        DataSpace.PlayRate request = new DataSpace.PlayRate();
        request.rate= rate;
        sendData("C2S_PlayRate", DataParser.StructToBytes(request));
    }

    /// <summary>
    /// 向gdc发送回溯最早帧的命令
    /// </summary>
    private void RequestfillBackStartCommand()
    {
        // Sends fillBackStartCommand from ManageData as it stands, so the caller must fill it in
        // first.
        sendData("C2S_FillBackStartCommand", DataParser.StructToBytes(Singleton<ManageData>.instance.fillBackStartCommand));
    }

    /// <summary>
    /// 向gdc发送按下键盘的情况
    /// </summary>
    private void RequestKeyValueStatus(int keyvalue)
    {
       
        // Only key changes, and the rest of keyValueStatus is kept from earlier calls.
        keyValueStatus.key = keyvalue;
        sendData("C2S_KeyValueStatus", DataParser.StructToBytes(keyValueStatus));
    }

    /// <summary>
    /// 向gdc发送处于剪辑状态页面
    /// </summary>
    private void RequestPageStatus()
    {
        DataSpace.RequestPageStatus request = new DataSpace.RequestPageStatus();
        // The page status is always 1 for this request.
        request.PageIDStatus = 1;
        sendData("C2S_RequestPageStatus", DataParser.StructToBytes(request));
        Debug.Log("剪辑状态页面");
    }

    /// <summary>
    /// 向gdc发送数据段的命令
    /// </summary>
    private void RequestPlayBackSectionData()
    {
        // The section request is taken from ManageData as it stands, so it must be set there
        // before this is invoked.
        sendData("C2S_PlayBackSectionData", DataParser.StructToBytes(Singleton<ManageData>.instance._RequestPlayBackSectionData));
    }

    private void RequestPlayBackStatus()
    {
        // All three values come from ManageData, so they must be set there first.
        playBackStatus.StartFrameID = Singleton<ManageData>.instance._StartFrameID;
        playBackStatus.BackStatus = Singleton<ManageData>.instance._BackStatus;
        playBackStatus.StepValue = Singleton<ManageData>.instance._StepValue;
        sendData("C2S_RequestPlayBackStatus", DataParser.StructToBytes(playBackStatus));
    }


    private void RequestPlayBackStatus(int stepvalue)
    {
        playBackStatus.StartFrameID = Singleton<ManageData>.instance._StartFrameID;
        playBackStatus.BackStatus = Singleton<ManageData>.instance._BackStatus;
        // This overload uses the given step instead of ManageData._StepValue and still reads the
        // other two values from ManageData.
        playBackStatus.StepValue = stepvalue;
        sendData("C2S_RequestPlayBackStatus", DataParser.StructToBytes(playBackStatus));
    }

    private void RequestSetLabel(string label)
    {
        // Sends plain UTF-8 text rather than a struct, on the same "C2S_RequestLabel" topic as
        // RequestLabelConfig. The receiver can only tell the two apart by their payload.
        sendData("C2S_RequestLabel", Encoding.UTF8.GetBytes(label));
    }

    private void RequestLabelConfig()
    {
        sendData("C2S_RequestLabel", DataParser.StructToBytes(Singleton<ManageData>.instance._labelConfig));
    }

    private void RequestStatus(int modevlue)
    {
        // Only mode is set, and any other members of sysStatus keep their previous values.
        sysStatus.mode = modevlue;
        sendData("C2S_RequestStatus", DataParser.StructToBytes(sysStatus));
        Debug.Log("send RequestStatus: "+ sysStatus.mode);
    }
    private void RequestPathFiles(string path)
    {
        // pathLen is the UTF-8 byte count, while path holds UTF-16 characters. "C:/a.bin" gives 8
        // and 8, but "数据" gives a pathLen of 6 with only 2 characters. The log line prints the
        // character count.
        requestPathFiles.pathLen = Encoding.UTF8.GetBytes(path).Length;
        requestPathFiles.path = path.ToCharArray();
        sendData("C2S_RequestPathFiles", DataParser.StructToBytes(requestPathFiles));
        Debug.Log("send equestPathFiles: "+ requestPathFiles.path.Length +"/"+ path);
    }

    private void RequestSinglePathFiles(System.Object singleBinOBJ)
    {
        if (singleBinOBJ is DataSpace.SingleFileInfo)
        {
            DataSpace.SingleFileInfo singleBin = (DataSpace.SingleFileInfo)singleBinOBJ;
            //这里来处理请求单个文件的数据格式
            sendData("C2S_RequestSinglePathFiles", DataParser.StructToBytes(singleBin));
            Debug.Log("send RequestSinglePathFiles: " + singleBin.fileId);
        }
    }

    private void RequestFrameCount()
    {
        // frameCount is never assigned in this class, so it is sent with its current contents.
        sendData("C2S_RequestFrameCount", DataParser.StructToBytes(frameCount));
    }
    private void RequestFramesCurrent(int index)
    {
        requestFramesCurrent.frameIndex = index;
        sendData("C2S_RequestFramesCurrent", DataParser.StructToBytes(requestFramesCurrent));
    }

    /// <summary>
    /// This handler is public, so it can be called directly as well as through the manager.
    /// </summary>
    public void RequestRecorder(int status)
    {
        recorder.recorderID = status;
        sendData("C2S_RequestRecorderStatus", DataParser.StructToBytes(recorder));
    }

    /// <summary>
    /// 向gdc发送指令的通用方法
    /// </summary>
    /// <param name="topic"></param>
    /// <param name="data"></param>
    private void sendData(string topic, byte[] data)
    {
        // The receiving method is looked up through the manager by name, so a ZMQSendMoreData
        // entry must be registered for any request to be sent.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ZMQSendMoreData", topic, data);
    }
}
