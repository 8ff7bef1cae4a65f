/*
 * A UDP client that polls a local server and stores what it sends back. Start sends a first
 * "request", starts a background receive thread, and then a coroutine sends "request" every 0.015
 * s. The thread blocks on ReceiveFrom, parses each datagram as a protobuf EventData and, by its
 * Type string, writes the payload into fields of the shared ManageData singleton. Those writes
 * happen on the receive thread, not the main thread. On application quit the thread is aborted and
 * the socket closed.
 */
using System.Collections;
using System.Collections.Generic; 
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.IO; 
using Google.Protobuf;
using Simulation.Data;
using System;
using UnityEngine.UI;

public class UdpClient : MonoBehaviour
{
    private Socket socket_ServerReceive;
    EndPoint serverIPEnd;//作用接受服务器携带的发送端ip地址

    IPEndPoint ipEnd;
    public static event callBackAction CallBackAction;
 

    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
 
    int recvLen;
    private Thread Server_ReceiveThread;

    public delegate void callBackAction(byte status);

    void Start()
    {
        InitSocket();
     
        StartCoroutine(RequestData());
    }

   

    #region  Initialization
    void InitSocket()
    {
        // Every send goes to this one fixed endpoint.
        ipEnd = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 9001);

        socket_ServerReceive = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        serverIPEnd = new IPEndPoint(IPAddress.Any, 0);//服务器端

         
        // The first SendTo on an unbound UDP socket makes the OS bind it to a local port.
        // ReceiveFrom on the thread needs that binding, so this send must come before the thread
        // starts.
        SocketSend("request");

        Server_ReceiveThread = new Thread(SocketReceive);
        Server_ReceiveThread.Start();
    }
    #endregion


    #region  social action
    void SocketSend(byte[] datas)
    {
        socket_ServerReceive.SendTo(datas, datas.Length, SocketFlags.None, ipEnd);
        Debug.Log(datas.Length);
    }

    void SocketSend(string sendStr)
    { 
        sendData = new byte[1024];
        // ASCII encoding turns any non-ASCII character into '?'.
        sendData = System.Text.Encoding.ASCII.GetBytes(sendStr);
        socket_ServerReceive.SendTo(sendData, sendData.Length, SocketFlags.None, ipEnd);
    }

    void SocketSend(IMessage messagedatas)
    { 
        sendData = new byte[10240];
        sendData = messagedatas.ToByteArray();
        socket_ServerReceive.SendTo(sendData,0, sendData.Length, SocketFlags.None, ipEnd);
    }

    #endregion


    #region data analyze


    IEnumerator RequestData()
    {
        while (true)
        {
            // About 66 requests per second, but WaitForSeconds resumes only on a frame, so the
            // real rate is capped by the frame rate.
            yield return new WaitForSeconds(0.015f);

            SocketSend("request");
        }
    }

    //使用UDP方式时，不会保持连接的状态，所以客户端每次发送请求服务器端会自动打开
    void SocketReceive()
    {
        EventData eventData = new EventData();

        // A 2 MiB buffer, reused for every datagram. Only the first recvLen bytes are parsed each
        // time.
        recvData = new byte[2097152];

        while (true)
        {
            try
            {
                // Blocks until a datagram arrives and overwrites serverIPEnd with the sender's
                // address.
                recvLen = socket_ServerReceive.ReceiveFrom(recvData, ref serverIPEnd);

                if (recvLen > 0)
                {
                    eventData = EventData.Parser.ParseFrom( recvData,0,recvLen );

                    // Type names are compared exactly and case-sensitively. Types that match none
                    // of the three are ignored.
                    if (eventData.Type.Equals("FrameData"))
                    {
                        Singleton<ManageData>.instance._frameData = DeserializeProtoData<FrameData>(eventData.Payload.ToByteArray());
                    }

                    if (eventData.Type.Equals("FreeSpaceRoadBound"))
                    { 
                        // Road-bound data is stored as raw payload bytes, not parsed here.
                        Singleton<ManageData>.instance._roadBoundData = eventData.Payload.ToByteArray();
                    }
                   
                    if (eventData.Type.Equals("TrafficLightInfo"))
                    {
                        Singleton<ManageData>.instance._trafficLightInfo = TrafficLightInfo.Parser.ParseFrom(eventData.Payload);

                    }

                } 
            }
            catch (Exception e)
            {
                // Any failure, from the socket or from parsing, is logged and the loop keeps
                // receiving.
                Debug.LogError($"Socket异常: {e.Message}");
            }
        }
    }

    void SocketQuit()
    {
        if (Server_ReceiveThread != null)
        {
            // Abort is needed because the thread loops forever and is usually blocked inside
            // ReceiveFrom.
            Server_ReceiveThread.Abort();
        }
        if (socket_ServerReceive != null)
        {
            socket_ServerReceive.Close();
        } 
    }

    private void OnApplicationQuit()
    {
        SocketQuit();
    }
    #endregion

    public T DeserializeProtoData<T>(byte[] serializedData) where T : IMessage<T>, new()
    {
        // Null or empty input gives an empty message, not an exception. Otherwise the bytes are
        // merged into a fresh instance.
        if (serializedData == null || serializedData.Length == 0)
        {
            return new T(); // 返回一个默认实例
        }

        using (var stream = new MemoryStream(serializedData))
        {
            T instance = new T();
            instance.MergeFrom(stream);
            return instance;
        }
    }
}
