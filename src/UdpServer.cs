using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Google.Protobuf;
using System.Collections.Concurrent;

public class UdpServer : MonoBehaviour
{
    Socket socket_ServerReceive;
    /// <summary>
    /// Each ReceiveFrom on the receive thread overwrites this; until the first datagram arrives it
    /// holds IPAddress.Any with port 0.
    /// </summary>
    EndPoint clientEnd;
    IPEndPoint ipEnd;
    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
    int recvLen = 0; //接收数据的长度
    Thread Server_ReceiveThread; //用于接收数据的线程
    public delegate void callBackAction(byte status);
    public static event callBackAction CallBackAction;

    IPEndPoint tempip = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 8002);
    void Start()
    {
        InitSocket();
        SingletonManager.Instance.AttachMethod<byte[]>(this.SocketSend);
    }

    //初始化socket
    void InitSocket()
    {
        ipEnd = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 8001);
        socket_ServerReceive = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp); //实例化socket对象
        socket_ServerReceive.Bind(ipEnd); //将IP端口绑定到socket上

        //创建远程连接点
        clientEnd = new IPEndPoint(IPAddress.Any, 0); //定义一个EndPoint接收任意来自任意客户端的消息（endpoint是socket的终点）
        Debug.Log("waiting for UDP dgram client");
        Server_ReceiveThread = new Thread(SocketReceive); //创建数据接收的线程
        Server_ReceiveThread.Start();

    }
    void SocketSend(byte[] datas)
    {

        socket_ServerReceive.SendTo(datas, datas.Length, SocketFlags.None, tempip);
        Debug.Log(datas.Length);
    }
    /// <summary>
    /// 发送数据
    /// </summary>
    void SocketSend(string sendStr)
    {
        sendData = new byte[1024];
        // ASCII encoding does not keep characters outside 7-bit ASCII.
        sendData = Encoding.ASCII.GetBytes(sendStr);  //将字符串信息加入到定义的容器中
        //向客户端发送数据
        socket_ServerReceive.SendTo(sendData, sendData.Length, SocketFlags.None, clientEnd);
    }
    void SocketSend(IMessage messagedatas)
    {
        sendData = new byte[1024*10];
       sendData= MessageExtensions.ToByteArray(messagedatas);
        //向客户端发送数据
        socket_ServerReceive.SendTo(sendData,0, sendData.Length, SocketFlags.None, clientEnd);

    }
    void SocketReceive()
    {
        recvData = new byte[1024];//声明并初始化字符串接收接收字符串的容器
        while (true)
        {
            try
            {
                recvLen = socket_ServerReceive.ReceiveFrom(recvData, ref clientEnd);////将接收的指令数据存储到recvData中，receiveFrom方法是用于UDP传输的接收方法，与tcp中接收方法不同
                // Only byte 0 is used; recvLen and the sender appear only in the log. Event
                // subscribers run on this worker thread, not on Unity's main thread.
                CallBackAction?.Invoke(recvData[0]);
                Singleton<ManageData>.instance._udpCommadStatus = recvData[0];
                Debug.Log("message from: len:" + recvLen + "-" + clientEnd.ToString());
            }
            catch (Exception e)
            {
                Debug.LogError("Socket异常: " + e.Message);
            }
        }
    }

    //关闭连接
    void SocketQuit()
    {
        //关闭Ounnity线程
        if (Server_ReceiveThread != null)
        {
            Server_ReceiveThread.Abort();
        }
        //关闭Socket
        if (socket_ServerReceive != null)
        {
            socket_ServerReceive.Close();
        }
    }
    void OnApplicationQuit()
    {
        SocketQuit();
    }

}
