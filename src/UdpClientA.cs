/*
 * A second UDP client with the same layout. It greets the server with a UTF-8 string, then sends
 * one fixed protobuf Vec3D every 0.05 s. A background thread logs the length and the X value of
 * every reply parsed as Vec3D. The thread and socket are torn down on application quit.
 */
using System.Collections;
using System.Collections.Generic; 
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Google.Protobuf;

using ObvaFen.Testweb;

public class UdpClientA : MonoBehaviour
{
    private Socket clientSocket_Send;
    EndPoint serverEnd;//作用接受服务器携带的发送端ip地址

    IPEndPoint ipEnd_A;
     
    private byte[] recvData = new byte[1024];
    private byte[] sendData_A = new byte[1024];
     
    int recvLen;
    private Thread ReceiveDataThread;

      
    void Start()
    {
        InitSocket();
     
        StartCoroutine(RequestData());
    }

   

    #region  Initialization
    void InitSocket()
    {
        ipEnd_A = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 8888);
        clientSocket_Send = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        serverEnd = new IPEndPoint(IPAddress.Any, 0);//服务器端
        
        // As in the other client, this first send binds the socket to a local port before the
        // receive thread calls ReceiveFrom.
        SocketSend("HELLO SERVER");

        ReceiveDataThread = new Thread(SocketReceiveData);
        ReceiveDataThread.Start();
    }
    #endregion


    #region  social action
    void SocketSend(string data)
    {
        sendData_A = new byte[1024];
        sendData_A = System.Text.Encoding.UTF8.GetBytes(data);
        clientSocket_Send.SendTo(sendData_A, sendData_A.Length, SocketFlags.None, ipEnd_A);
    }

    void SocketSend(IMessage messagedatas)
    {
        sendData_A = messagedatas.ToByteArray();
        clientSocket_Send.SendTo(sendData_A, sendData_A.Length, SocketFlags.None, ipEnd_A);
    }


    #endregion


    #region data analyze
 

    IEnumerator RequestData()
    {
        // The message is built once and the same content is resent on every tick, about 20 per
        // second when frames allow.
        Vec3D vec3D = new Vec3D();
      
        vec3D.X = 1004;
        vec3D.Y = 889;
        vec3D.Z = 7854;
        vec3D.Type = 50;

        while (true)
        {
            yield return new WaitForSeconds(0.05f);

            SocketSend(vec3D);
        }
    }

    //使用UDP方式时，不会保持连接的状态，所以客户端每次发送请求服务器端会自动打开
    void SocketReceiveData()
    {
        // Replies larger than this 1024-byte buffer cannot be read whole.
        recvData = new byte[1024];

        while (true)
        {
            try
            {   
                recvLen = clientSocket_Send.ReceiveFrom(recvData, ref serverEnd);

                Debug.Log("recvLen A:" + recvLen);
                 

                // Only the X field of the parsed reply is logged. A reply that fails to parse
                // lands in the catch below.
                Debug.Log(Vec3D.Parser.ParseFrom(recvData, 0, recvLen).X);
            }
            catch (System.Exception e)
            {
                Debug.LogError($"Socket异常: {e.Message}");
            }

            // A zero-length datagram is treated as the server signalling it has gone.
            if (recvLen == 0)
            {
                Debug.Log("上传服务器断开！！");
            }
        }
    }
    #endregion

    void SocketQuit()
    {
        if (ReceiveDataThread != null)
        {
            ReceiveDataThread.Abort();
        }
        if(clientSocket_Send != null)
        {
            clientSocket_Send.Close();
        }
     
    }

    private void OnApplicationQuit()
    {
        SocketQuit();
    }
}
