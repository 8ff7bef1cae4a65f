/*
 * Announces itself to a UDP endpoint on localhost port 8001 and displays the latest parsed reply
 * as JSON. InitSocket sends the string "Server", which gives the unbound socket an ephemeral local
 * port. It then starts a background thread that blocks on ReceiveFrom on that same port. Each
 * datagram's leading bytes are parsed into udpPkInfoInputStr_RegionData, which Update serialises
 * into textContent every frame, so this field is written on the worker thread and read on the main
 * thread.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class UdpClientB : MonoBehaviour
{
    Socket clientSocket_Receive;
    EndPoint serverEnd_Receive;
    IPEndPoint serveripEnd ;
    IPEndPoint clientipEnd ;
    private byte[] recvData = new byte[1024];
    private byte[] sendData = new byte[1024];
    int recvLen;//接收数据的长度
    Thread ReceiveDataThread;//用于接收数据的线程
    bool isServerConnect;//表示server主机是否与该客户端连接
    public Text textContent;

    DataSpace.UdpPkInfoInputStr_RegionData udpPkInfoInputStr_RegionData;
    void Start()
    {
        InitSocket();
    }
    public void Update()
    {
       
        textContent.text = JsonConvert.SerializeObject(udpPkInfoInputStr_RegionData);  
    }

    //初始化socket
    void InitSocket()
    {

        serveripEnd = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 8001);
        clientipEnd = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 0);//用于端口留白，任何一个端口都可以参与到UDP链接中，用于接收服务端端口
        clientSocket_Receive = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);//实例化socket对象，并指定要使用的协议类型

        serverEnd_Receive = new IPEndPoint(IPAddress.Any, 0);//创建一个终端
        SocketSend("Server");//发送连接标识
        //接收数据
        ReceiveDataThread = new Thread(SocketReceive);//创建数据接收的线程
        ReceiveDataThread.Start();//开启线程
    }

    //发送数据
    public  void SocketSend(string data)
    {
        sendData = new byte[1024];//声明并初始化发送的数据存储容器
        sendData = Encoding.UTF8.GetBytes(data); //将string类型转化为byte[]类型并赋值给发送数据定义的字符串
        clientSocket_Receive.SendTo(sendData, sendData.Length, SocketFlags.None, serveripEnd); //发送字符串，参数为：（socket对象、消息的字节数组、该数组的长度、socket的链接方式、服务器的端口）
    }

    //接收数据，存在两种接受方式1.异步调用；2.用一个线程放在一个死循环中不停的接收数据；这里使用第二种方式
    void SocketReceive()
    {
        recvData = new byte[1024];//声明并初始化字符串接收接收字符串的容器
        byte[] b_UdpPkInfoInputStr_RegionData = new byte[20];
        while (true)
        {
            try
            {
                recvLen = clientSocket_Receive.ReceiveFrom(recvData, ref serverEnd_Receive); //接收客户端返回的数据
                // At most 20 bytes are parsed: a 50-byte datagram is cut to 20 and an 8-byte one
                // is passed as 8, together with the previously parsed value.
                b_UdpPkInfoInputStr_RegionData = new byte[Math.Min(recvLen, 20)];
                Array.Copy(recvData, 0, b_UdpPkInfoInputStr_RegionData, 0, b_UdpPkInfoInputStr_RegionData.Length);
                udpPkInfoInputStr_RegionData = DataSpace.DataParser.TransferDataRead<DataSpace.UdpPkInfoInputStr_RegionData>(this.udpPkInfoInputStr_RegionData, b_UdpPkInfoInputStr_RegionData);
                Debug.Log("message from: " + serverEnd_Receive.ToString());
            }
            catch (Exception e)
            {
                // Errors are logged and the loop keeps receiving, so it never exits on its own;
                // SocketQuit's Abort is what ends it.
                Debug.LogError("Socket异常: " + e.Message);
            }
        }
    }
 

    //连接关闭
    void SocketQuit()
    {
        //关闭Ounity线程
        if (ReceiveDataThread != null)
        {
            ReceiveDataThread.Abort();
        }
        //关闭socket
        if (clientSocket_Receive != null)
        {
            clientSocket_Receive.Close();
            clientSocket_Receive.Dispose();
        }
    }
    /// <summary>
    /// Quitting aborts the receive thread before closing the socket it blocks on.
    /// </summary>
    void OnApplicationQuit()
    {
        SocketQuit();
    }

}
