/*
 * Sends two-frame topic and payload messages to the server over a NetMQ DealerSocket. Start
 * registers ZMQSendMoreData and OnInitDealerSocket with SingletonManager; OnInitDealerSocket
 * closes the old ZMQS worker, clears the send action, disposes the old socket and starts WorkEvent
 * on a new ZMQS. WorkEvent connects to ManageData's IP and cmdPort and installs
 * requestActionEvent.
 */
using AsyncIO;
using DataSpace;
using NetMQ;
using NetMQ.Sockets;
using UnityEngine;

public class zmqserver : MonoBehaviour
{
    /// <summary>
    /// 發送值物件
    /// </summary>
    private ZMQS zMQS = null;
    private byte[] reqdata;
    private string topickey;
    private System.Action requestActionEvent;
    private DealerSocket dealer;

    private void Awake()
    {
        zMQS = new ZMQS();
    }

    private void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<string, byte[]>(ZMQSendMoreData);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OnInitDealerSocket);
    }

    private void OnInitDealerSocket()
    {
        close();
        requestActionEvent = null;
        dealer?.Dispose();
        zMQS = new ZMQS();
        zMQS.InitializeStart(WorkEvent);
    }

    void WorkEvent()
    {
        topickey = "";
        AsyncIO.ForceDotNet.Force(); // 強制使用AsyncIO庫中的.NET實現
        dealer = new DealerSocket();
        dealer.Connect(string.Format("tcp://{0}:{1}", Singleton<ManageData>.instance._ip, Singleton<ManageData>.instance._sysStatus.cmdPort));
        requestActionEvent = () =>
        {
            // Topic string frame first, then the payload bytes.
            dealer.SendMoreFrame(topickey).SendFrame(reqdata);
            Debug.Log("SEND");
        };
    }

    private void ZMQSendMoreData(string topic, byte[] datas)
    {
        // Topic and data are stored even before WorkEvent has installed the send action; in that
        // case nothing is sent.
        reqdata = datas;
        topickey = topic;
        requestActionEvent?.Invoke();
    }

    /// <summary>
    /// 關閉監聽
    /// </summary>
    private void OnApplicationQuit()
    {
        close();
    }
    void close()
    {
        if (zMQS != null)
        {
            zMQS.CloseThread();
            zMQS = null;
        }
    }
}
