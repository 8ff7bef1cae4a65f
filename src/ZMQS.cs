/*
 * Starts a caller-supplied action on a background thread with _Run set to true, and can abort
 * it later. WorkEvent is one such action. It binds a NetMQ publisher on TCP port 5557
 * and, once a second, publishes a two-frame message: topic "A", then a running counter. It keeps
 * going while _Run is true.
 */
using NetMQ;
using System;
using System.Threading;
using UnityEngine;
using NetMQ.Sockets;
using AsyncIO;
public class ZMQS
{
    private static ZMQS instance = null;
    private static readonly object obj = new object();
    public ZMQS Instance
    {
        get
        {
            lock (obj)
            {
                if (instance == null)
                {
                    instance = new ZMQS();
                }
                return instance;
            }
        }
        set
        {
            instance = value;
        }
    }

    public Thread WorkerthreadS;
    public bool _Run = false;
    public void WorkEvent()
    {
        // Makes AsyncIO use its managed .NET implementation, which NetMQ needs under Unity's Mono
        // runtime. It must run before any socket is created.
        AsyncIO.ForceDotNet.Force();
        using (var socket = new PublisherSocket())
        {
            socket.Bind("tcp://*:5557");
            int i = 0;
            while (_Run)
            {
                // This produces the pairs ("A", "0"), ("A", "1") and so on. Subscribers filter on
                // the first frame.
                socket.SendMoreFrame("A").SendFrame(i.ToString());
                i++;
                Thread.Sleep(1000);
            }
        }

    }

    public ZMQS()
    {
        if (WorkerthreadS != null)
        {
            WorkerthreadS.Abort();
        }
    }
    ~ZMQS()
    {

    }
    /// <summary>
    /// 启动Zmq服务端
    /// </summary>
    public void InitializeStart(Action EventA)
    {
        WorkerthreadS = new Thread(EventA.Invoke);
        // _Run is set before the thread starts, so WorkEvent's loop runs from its first check.
        // CloseThread does not reset _Run.
        _Run = true;
        WorkerthreadS.Start();
        Debug.Log("开启ZMQ Dealer数据线程");
    }
    /// <summary>
    /// 关闭服务端线程
    /// </summary>
    public void CloseThread()
    {
        //强制关闭ZMQ服务端
        if (WorkerthreadS != null)
        {
            WorkerthreadS.Abort();
            Debug.Log("关闭ZMQ Dealer数据线程");
        }
    }
}
