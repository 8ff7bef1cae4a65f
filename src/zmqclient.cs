/*
 * Receives server data over NetMQ subscriber sockets and writes each decoded message into fields
 * of the ManageData singleton. Start sets the dealer-reset callback, reads the server IP with
 * LoadIP, then starts WorkEvent through ZMQC; WorkEvent subscribes to fixed topics, builds a
 * topic-to-parser table and a table of subscribe/unsubscribe commands, and polls until isReceive
 * turns false. Other components steer it through SingletonManager: a SubscriberTopicType request
 * queues one command for the next loop pass, and ResetThread stops the loop and worker. Status
 * messages can change the command and video ports, which rebuilds the dealer or connects the image
 * socket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Text;
using DataSpace;
using Google.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetMQ;
using NetMQ.Sockets;
using Simulation.Data;
using UnityEngine;
using UnityEngine.Networking;
using static DataSpace.DataParser;
using AsyncIO;
public class zmqclient : MonoBehaviour
{
    /// <summary>
    /// 收值物件
    /// </summary>
    ZMQC zMQC = null;
    /// <summary>
    /// Loop flag for WorkEvent: set true as the loop starts and cleared by ResetThread, which ends
    /// the loop after its current pass.
    /// </summary>
    bool isReceive;
    /// <summary>
    /// Replaced with a new list on every loop pass; element 0 is the topic frame, element 1 the
    /// payload.
    /// </summary>
    List<byte[]> data;
    List<byte[]> imageData;
    /// <summary>
    /// Whether the last receive on each socket returned a message; both are reset to false before
    /// each attempt.
    /// </summary>
    bool isTrackIngBox, isImageData;
    private ushort cmdPort, videoPort;
    /// <summary>
    /// These sizes give both the image buffer length, 720 * 540 * 3 = 1,166,400 bytes, and the
    /// width and height published in ManageData.
    /// </summary>
    private int cameraW = 720, cameraH = 540; // DataSpace.ImageData: 720 x 540 RGB after a 16-byte header

    /// <summary>
    /// The setter fires OnInitDealerSocketEvent only when the value differs, and before storing it;
    /// the dealer reads its port from ManageData._sysStatus, which the status handler has already
    /// updated. The field starts at 0, so the first status with a nonzero port fires it.
    /// </summary>
    public ushort CmdPort
    {
        get => cmdPort;
        set
        {
            if (cmdPort != value)
            {
                OnInitDealerSocketEvent?.Invoke();
            }
            cmdPort = value;
        }
    }
    /// <summary>
    /// Same pattern for the image socket; OnSubScriberImageEvent stays null until WorkEvent sets
    /// it, so a change before then only stores the value.
    /// </summary>
    public ushort VideoPort
    {
        get => videoPort;
        set
        {
            if (videoPort != value)
            {
                OnSubScriberImageEvent?.Invoke();
            }
            videoPort = value;
        }
    }
    /// <summary>
    /// Command name to action table; it stays empty until WorkEvent replaces it with the filled
    /// handlers table.
    /// </summary>
    Dictionary<string, Action> subscriblerHandlers = new Dictionary<string, Action>();
    /// <summary>
    /// Creates the ZMQC holder before Start so the LoadIP callback has a worker to start.
    /// </summary>
    void Awake()
    {
        zMQC = new ZMQC();

    }
    /// <summary>
    /// subscriberEvent holds at most one pending command for the receive loop; the other two are
    /// set in Start and WorkEvent and fired by the port setters.
    /// </summary>
    Action subscriberEvent, OnInitDealerSocketEvent, OnSubScriberImageEvent;

    void Start()
    {

        // A command-port change asks SingletonManager to invoke the method registered under the
        // name OnInitDealerSocket.
        OnInitDealerSocketEvent = () =>
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OnInitDealerSocket");
        };
        // The receiver starts only after the IP file is read, because WorkEvent connects to
        // ManageData._ip.
        StartCoroutine(LoadIP(() => { initZMQC_instance(); }));


        // Lets other components stop the receiver and post subscribe commands through
        // SingletonManager.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ResetThread);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<object>(subscriberActionEvent);
    }

    /// <summary>
    /// Restart path: ResetThread nulls zMQC, so a new ZMQC must be created before WorkEvent can
    /// start again.
    /// </summary>
    void OnInit()
    {
        ResetThread();
        zMQC = new ZMQC();
        zMQC.Instance.InitializeStart(WorkEvent);
    }
    /// <summary>
    /// Runs on the receive loop after each status message; passing both ports through the setters
    /// fires the reset events only for ports that changed.
    /// </summary>
    void OnValueChangeRestConnect()
    {
        CmdPort = Singleton<ManageData>.instance._sysStatus.cmdPort;
        VideoPort = Singleton<ManageData>.instance._sysStatus.videoPort;
    }
    void initZMQC_instance()
    {
        zMQC.Instance.InitializeStart(WorkEvent);
    }
    /// <summary>
    /// Only SubscriberTopicType values are used; the enum name picks the handler, e.g.
    /// sub_S2C_TosOutputData subscribes the main socket to S2C_TosOutputData on the next loop pass.
    /// A name not in the table makes the indexer throw KeyNotFoundException, and a second request
    /// before the loop runs replaces the first.
    /// </summary>
    void subscriberActionEvent(object requestTopic)
    {
        if (requestTopic is SubscriberTopicType)
            subscriberEvent = subscriblerHandlers[requestTopic.ToString()];
    }
    /// <summary>
    /// Worker body: sets up both sockets and both tables, then polls until isReceive is false; the
    /// using block disposes the main subscriber when the loop ends.
    /// </summary>
    void WorkEvent()
    {
        AsyncIO.ForceDotNet.Force(); // 強制使用AsyncIO庫中的.NET實現

        using (SubscriberSocket subscriber = new SubscriberSocket())
        {
            isReceive = true;
            // The main subscriber uses the fixed port 5556, not cmdPort or videoPort.
            subscriber.Connect(string.Format("tcp://{0}:{1}", Singleton<ManageData>.instance._ip, 5556));
            #region 訂閱
            // Topics are the enum names as strings; ZMQ matches a subscription against the start
            // of the first frame, while dispatch below needs an exact key.
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseStatus));//訂閱 使用者操作狀態
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_Heart));//訂閱 心跳封包
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponsePathFiles));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseFrameCount));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseFramesData));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseRecorderStatus));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponsePlayBackSectionData));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_RadarPacketCount));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ObvafenRadarCaliInfo));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_FillBackResponsePathFiles));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_LabelConfig));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_RadarSystemData));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_BinFileName));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_SingleFileInfoData));
            subscriber.Subscribe(string.Format("{0}", TopicType.S2C_Radar_System_Data_T));
            subscriber.Subscribe("RoadLaneData");
            subscriber.Subscribe("RoadBound");
            subscriber.Subscribe("PointV3Data");
            subscriber.Subscribe("VehicleInfoData");
            subscriber.Subscribe("TrafficLightData");
            #endregion
            // Not connected until VideoPort changes and fires OnSubScriberImageEvent, and not
            // subscribed until a sub_S2C_ResponseFramesImage command runs; until both happen it
            // receives nothing.
            SubscriberSocket subscriberImage = new SubscriberSocket();
            OnSubScriberImageEvent = () => {
                subscriberImage.Connect(string.Format("tcp://{0}:{1}", Singleton<ManageData>.instance._ip, Singleton<ManageData>.instance._sysStatus.videoPort)); // 連接線上影像  for 近接超音波測試 S2
            };

            // The main socket waits up to 5 ms per pass; the image socket uses a zero timeout, so
            // it only takes a message already queued. With no traffic a pass lasts about 5 ms.
            TimeSpan receiveTimeout = new TimeSpan(0, 0, 0, 0, 5);
            TimeSpan imageReceiveTimeout = new TimeSpan(0, 0, 0, 0, 0);
            system_data_t systemData = new system_data_t();
            Debug.Log("system_data_t: " + Marshal.SizeOf(systemData));

            // 初始化 byte[]空間
            Singleton<ManageData>.instance._cameraImageData = new byte[cameraW * cameraH * 3];
            // The image buffer is allocated once here; later frames are copied into it in place,
            // so readers keep the same array.
            Singleton<ManageData>.instance._cameraWidth = cameraW;
            Singleton<ManageData>.instance._cameraHeight = cameraH;
            // Starts at 256 * 256 * 3 = 196,608 bytes, but the RoadBound handler replaces the
            // reference with each received payload, whatever its size.
            Singleton<ManageData>.instance._roadBoundData = new byte[ 256 * 256*3];

            // Topic to parser table: each entry decodes frame 1 and stores it in one ManageData
            // field. DataParser entries pass the field's current value along with the bytes;
            // protobuf entries build a new message.
            Dictionary<string, Action<byte[]>> actions = new Dictionary<string, Action<byte[]>>();
            #region 訂閱映射表
            //0.ZMQ_SUBSCRIBER_CMDPORT
            actions.Add(string.Format("{0}", TopicType.S2C_Heart), (data) => { Singleton<ManageData>.instance._onHeart = DataSpace.DataParser.TransferDataRead<DataSpace.OnHeart>(Singleton<ManageData>.instance._onHeart, data);
                // HeartCount rises by one for each heartbeat received.
                Singleton<ManageData>.instance.HeartCount++; });//心跳封包
            // A status message also rechecks both ports, which can rebuild the dealer or connect
            // the image socket from this loop.
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseStatus), (data) => { Singleton<ManageData>.instance._sysStatus = DataSpace.DataParser.TransferDataRead<DataSpace.SysStatus>(Singleton<ManageData>.instance._sysStatus, data); OnValueChangeRestConnect(); });//推播封包
            actions.Add(string.Format("{0}", TopicType.S2C_ResponsePathFiles), (data) => { Singleton<ManageData>.instance._responsePathFiles = DataSpace.DataParser.TransferDataRead<DataSpace.ResponsePathFiles>(Singleton<ManageData>.instance._responsePathFiles, data); });//線上取得所有pcd封包
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseFrameCount), (data) => { Singleton<ManageData>.instance._frameCount = DataSpace.DataParser.TransferDataRead<DataSpace.FrameCount>(Singleton<ManageData>.instance._frameCount, data); });//回傳encode封包
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseFramesData), (data) => { Singleton<ManageData>.instance._responseFramesData = DataSpace.DataParser.TransferDataRead<DataSpace.ResponseFramesData>(Singleton<ManageData>.instance._responseFramesData, data); });//收到一個單一pcd檔後，回封包
            // This topic has no startup subscription; its entry fires only after
            // sub_S2C_ResponseFramesFreeSpace has run. The obstacle, guard-rail,
            // accumulated-point, monitor, edit, occlusion and TOS entries work the same way.
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpace), (data) => { Singleton<ManageData>.instance._freeSpaceData = DataSpace.DataParser.TransferDataRead<DataSpace.FreeSpaceData>(Singleton<ManageData>.instance._freeSpaceData, data); });//線上取得安全停止距離封包
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseRecorderStatus), (data) => { Singleton<ManageData>.instance._recorder = DataSpace.DataParser.TransferDataRead<DataSpace.Recorder>(Singleton<ManageData>.instance._recorder, data); });//同步工具視窗狀態，確定進度條是否還在播放
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpaceObstacles), (data) => { Singleton<ManageData>.instance._spaceObstacles = DataSpace.DataParser.TransferDataRead<DataSpace.FreeSpaceObstacles>(Singleton<ManageData>.instance._spaceObstacles, data); });//move findFreeSpace找到障礙物
            actions.Add(string.Format("{0}", TopicType.S2C_RadarPacketCount), (data) => { Singleton<ManageData>.instance._radarPacketCount = DataSpace.DataParser.TransferDataRead<DataSpace.RadarPacketCount>(Singleton<ManageData>.instance._radarPacketCount, data); });//雷達封包總數
            actions.Add(string.Format("{0}", TopicType.S2C_RadarSystemData), (data) => { Singleton<ManageData>.instance._radarSystemData = DataSpace.DataParser.TransferDataRead<DataSpace.RadarSystemData>(Singleton<ManageData>.instance._radarSystemData, data); });//雷達校正檔內容
            actions.Add(string.Format("{0}", TopicType.S2C_ResponseGuardRails), (data) => { Singleton<ManageData>.instance._guardRailList = DataSpace.DataParser.TransferDataRead<DataSpace.GuardRailList>(Singleton<ManageData>.instance._guardRailList, data); }); //線上護欄座標
            actions.Add(string.Format("{0}", TopicType.S2C_FillBackResponsePathFiles), (data) => { Singleton<ManageData>.instance._fillBackResponsePathFiles = DataSpace.DataParser.TransferDataRead<DataSpace.FillBackResponsePathFiles>(Singleton<ManageData>.instance._fillBackResponsePathFiles, data); });//回播泡
            actions.Add(string.Format("{0}", TopicType.S2C_RadarAccuPoint), (data) => { Singleton<ManageData>.instance._accuPointDataFrame = DataSpace.DataParser.TransferDataRead<DataSpace.AccuPointDataFrame>(Singleton<ManageData>.instance._accuPointDataFrame, data); });//精準幀雲點座標
            actions.Add(string.Format("{0}", TopicType.S2C_LabelConfig), (data) => { Singleton<ManageData>.instance._responseLabelConfig = DataSpace.DataParser.TransferDataRead<DataSpace.LabelConfig>(Singleton<ManageData>.instance._responseLabelConfig, data); }); //從server config取得的三組版型內容
            actions.Add(string.Format("{0}", TopicType.S2C_BinFileName), (data) => { Singleton<ManageData>.instance._binPathFiles = DataSpace.DataParser.TransferDataRead<DataSpace.RequestPathFiles>(Singleton<ManageData>.instance._binPathFiles, data); }); //線上異常檔案
            actions.Add(string.Format("{0}", TopicType.S2C_SingleFileInfoData), (data) => { Singleton<ManageData>.instance._singleFileInfoArr = DataSpace.DataParser.TransferDataRead<DataSpace.SingleFileInfoArr>(Singleton<ManageData>.instance._singleFileInfoArr, data); });

            actions.Add(string.Format("{0}", TopicType.S2C_GhostPointCloud), (data) => { Singleton<ManageData>.instance._ghostPointCloud = DataSpace.DataParser.TransferDataRead<DataSpace.MultipleGhostPointCloud>(Singleton<ManageData>.instance._ghostPointCloud, data); });
            actions.Add(string.Format("{0}", TopicType.S2C_OcclusionFreeSpace), (data) => { Singleton<ManageData>.instance._occlusionFreeSpace = DataSpace.DataParser.TransferDataRead<DataSpace.OcclusionFreeSpace>(Singleton<ManageData>.instance._occlusionFreeSpace, data); });

            actions.Add(string.Format("{0}", TopicType.S2C_DataMonitItemStatus), (data) => { Singleton<ManageData>.instance._monitItemAbnormal = DataSpace.DataParser.TransferDataRead<DataSpace.MonitItemAbnormal>(Singleton<ManageData>.instance._monitItemAbnormal, data); });
            actions.Add(string.Format("{0}", TopicType.S2C_AllEdit_Data_Collection), (data) => { Singleton<ManageData>.instance._allEdit_Data_Collection = DataSpace.DataParser.TransferDataRead<DataSpace.AllEdit_Data_Collection>(Singleton<ManageData>.instance._allEdit_Data_Collection, data); });

            actions.Add(string.Format("{0}", TopicType.S2C_TosOutputData), (data) => { Singleton<ManageData>.instance._all_RoadData = DataSpace.DataParser.TransferDataRead<DataSpace.All_RoadData>(Singleton<ManageData>.instance._all_RoadData, data); });
            
            actions.Add(string.Format("{0}", TopicType.S2C_Radar_System_Data_T), (data) => { Singleton<ManageData>.instance._system_Data_T = DataSpace.DataParser.TransferDataRead<DataSpace.system_data_t>(Singleton<ManageData>.instance._system_Data_T, data); });
            // Protobuf topics use literal names; DeserializeProtoData returns an empty message for
            // a null or empty payload.
            actions.Add("RoadLaneData", (data) => { Singleton<ManageData>.instance._frameData = DeserializeProtoData<Simulation.Data.FrameData>(data); });
            // Stores the received payload array itself, so _roadBoundData takes that payload's
            // length.
            actions.Add("RoadBound", (data) => { Singleton<ManageData>.instance._roadBoundData = data; });
            actions.Add("PointV3Data", (data) => { Singleton<ManageData>.instance._cloudV3Data = DeserializeProtoData<Simulation.Data.PointCloudV3Data>(data); });
            actions.Add("VehicleInfoData", (data) => { Singleton<ManageData>.instance._vehicleInfo = DeserializeProtoData<Simulation.Data.VehicleInfo>(data); });
            actions.Add("TrafficLightData", (data) => { Singleton<ManageData>.instance._trafficLightInfo = DeserializeProtoData<Simulation.Data.TrafficLightInfo>(data); });
            #endregion
            #region 監聽主動訂閱
            // Command table for SubscriberTopicType requests; each sub_/unsub_ pair toggles one
            // topic, on the image socket for frame images and on the main socket otherwise. It is
            // assigned to subscriblerHandlers only once filled.
            Dictionary<string, Action> handlers = new Dictionary<string, Action>();
            // Frame images come only through the image socket, and only after this command.
            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_ResponseFramesImage), () => { subscriberImage.Subscribe(string.Format("{0}", TopicType.S2C_ResponseFramesImage)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_ResponseFramesImage), () => { subscriberImage.Unsubscribe(string.Format("{0}", TopicType.S2C_ResponseFramesImage)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_ResponseGuardRails), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseGuardRails)); }); //線上護欄不需要有開關監聽，因為他主動一送出訊息就會被監聽
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_ResponseGuardRails), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_ResponseGuardRails)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_RadarAccuPoint), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_RadarAccuPoint)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_RadarAccuPoint), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_RadarAccuPoint)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_ResponseFramesFreeSpace), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpace)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_ResponseFramesFreeSpace), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpace)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_ResponseFramesFreeSpaceObstacles), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpaceObstacles)); });//送參數給Server解析資料後，回覆是否有找到障礙物
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_ResponseFramesFreeSpaceObstacles), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_ResponseFramesFreeSpaceObstacles)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_DataMonitItemStatus), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_DataMonitItemStatus)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_DataMonitItemStatus), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_DataMonitItemStatus)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_AllEdit_Data_Collection), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_AllEdit_Data_Collection)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_AllEdit_Data_Collection), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_AllEdit_Data_Collection)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_OcclusionFreeSpace), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_OcclusionFreeSpace)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_OcclusionFreeSpace), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_OcclusionFreeSpace)); });

            handlers.Add(string.Format("{0}", SubscriberTopicType.sub_S2C_TosOutputData), () => { subscriber.Subscribe(string.Format("{0}", TopicType.S2C_TosOutputData)); });
            handlers.Add(string.Format("{0}", SubscriberTopicType.unsub_S2C_TosOutputData), () => { subscriber.Unsubscribe(string.Format("{0}", TopicType.S2C_TosOutputData)); });
            subscriblerHandlers = handlers;
            #endregion
            // Runs before the loop, so guard-rail messages are taken only after a
            // sub_S2C_ResponseGuardRails request.
            subscriber.Unsubscribe(TopicType.S2C_ResponseGuardRails.ToString()); //線上護欄不需要有開關監聽，因為他主動一送出訊息就會被監聽

            // 跑泡泡圖開啟程式起點
            while (isReceive)
            {
                
                data = new List<byte[]>();
                imageData = new List<byte[]>();
                isTrackIngBox = false;
                isImageData = false;
                // Up to 4 frames per message are taken; only frame 0 (topic) and frame 1 (payload)
                // are used.
                isTrackIngBox = subscriber.TryReceiveMultipartBytes(receiveTimeout, ref this.data, 4);
                isImageData = subscriberImage.TryReceiveMultipartBytes(imageReceiveTimeout, ref imageData, 4);

                // Frame 0 is decoded as UTF-8 and must equal a table key exactly; unknown topics
                // and single-frame messages are dropped.
                if (isTrackIngBox && this.data.Count > 1 && actions.TryGetValue(Encoding.UTF8.GetString(this.data[0]), out var action))  // key:topic 
                {
                    action(this.data[1]);
                }
                if (isImageData && imageData.Count > 1)
                {
                    if (Encoding.UTF8.GetString(imageData[0]).Equals("S2C_ResponseFramesImage"))  // 指定byte[] ,大小
                    {
                        byte[] imageFrame = imageData[1];
                        byte[] imageBuffer = Singleton<ManageData>.instance._cameraImageData;
                        // Frames shorter than 16 bytes are ignored. The first 16 bytes are skipped
                        // and at most the buffer length is copied: a 1,166,416-byte frame fills
                        // all 1,166,400 bytes, while a shorter one leaves the tail from earlier
                        // frames.
                        if (imageFrame != null && imageBuffer != null && imageFrame.Length >= 16)
                        {
                            int copyLength = Math.Min(imageFrame.Length - 16, imageBuffer.Length);
                            Array.Copy(imageFrame, 16, imageBuffer, 0, copyLength);
                        }
                    }
                }



                // A queued command runs here, after this pass's receives; clearing it makes each
                // request run once.
                subscriberEvent?.Invoke();
                subscriberEvent = null;

            }
        }
    }

    /// <summary>
    /// Parses the whole array as one FrameData with the generated parser, with no shortcut for
    /// empty input.
    /// </summary>
    public Simulation.Data.FrameData DeserializeRadarData(byte[] serializedData)
    {
        using (MemoryStream stream = new MemoryStream(serializedData))
        {
            return Simulation.Data.FrameData.Parser.ParseFrom(stream);
        }
    }
    /// <summary>
    /// Null or empty input gives a default instance; otherwise MergeFrom fills a new instance from
    /// the stream.
    /// </summary>
    public T DeserializeProtoData<T>(byte[] serializedData) where T : IMessage<T>, new()
    {
        if(serializedData == null || serializedData.Length == 0 )
        {
            return new T();

        }
        using (MemoryStream stream = new MemoryStream(serializedData))
        {
            T obj = new T();
            obj.MergeFrom(stream);
            return obj;
        }
    }
    /// <summary>
    /// 關閉ZMQ監聽緒
    /// </summary>
    void OnApplicationQuit()
    {
        // Quitting takes the same stop path as a SingletonManager request.
        ResetThread();
    }

    /// <summary>
    /// Clears isReceive first so the loop ends after its current pass, then closes the ZMQC worker
    /// and runs NetMQConfig.Cleanup without blocking. zMQC becomes null, so repeated calls skip the
    /// close, and a restart needs a new ZMQC, as OnInit does.
    /// </summary>
    void ResetThread()
    {
        isReceive = false;

        if (zMQC != null)
        {
            zMQC.Instance.CloseThread();
            NetMQConfig.Cleanup(false);
            zMQC = null;
        }
    }
    /// <summary>
    /// Reads StreamingAssets/IP, wraps its text in braces and parses it as JSON, so the file holds
    /// bare members; ManageData._ip is set from the IP member before the callback runs, and a
    /// missing IP member leaves it null.
    /// </summary>
    IEnumerator LoadIP(System.Action A)
    {

        string url = Application.streamingAssetsPath + "/IP";
        string str = "";
        UnityWebRequest WWWrequest = UnityWebRequest.Get(url);
        yield return WWWrequest.SendWebRequest();
        if (WWWrequest.result == UnityWebRequest.Result.Success)
        {
            str = "{" + WWWrequest.downloadHandler.text + "}";
        }
        else
        {
            Debug.Log("load error");
        }
        JObject jsonObject = JObject.Parse(str);
        Singleton<ManageData>.instance._ip = (string)jsonObject["IP"];
        WWWrequest.Dispose();
        A?.Invoke();


        yield return 0;
    }

    /// <summary>
    /// 確認Port是否已存在
    /// </summary>
    /// <returns>true = 已有人正使用</returns>
    private bool IsPortInUse(int portA, int portB, int portC)
    {
        // Checks only local TCP listeners; returns true as soon as any listener uses one of the
        // three ports, false when none does.
        IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
        IPEndPoint[] endPoints = ipProperties.GetActiveTcpListeners();

        foreach (IPEndPoint endPoint in endPoints)
        {
            if (endPoint.Port == portA || endPoint.Port == portB || endPoint.Port == portC)
                return true;
        }

        return false;
    }
}
