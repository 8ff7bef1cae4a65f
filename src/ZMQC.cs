/*
 * Runs a caller-supplied action once on a new background thread and can abort that
 * thread later. Instance is an instance property, so an existing ZMQC object is needed to reach
 * the shared one.
 */
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Threading;
using UnityEngine;
public class ZMQC{
    private static ZMQC instance = null;
    private static readonly object obj = new object();
    public ZMQC Instance
    {
        get
        {
            lock (obj)
            {
                if (instance == null)
                {
                    instance = new ZMQC();
                }
                return instance;
            }
        }
        set
        {
            instance = value;
        }
    }
    private Thread  WorkerthreadC;
    public ZMQC()
    {
    }
    ~ZMQC()
    {

    }
    /// <summary>
    /// 启动客户端线程
    /// </summary>
    /// <param name="EventA"></param>
    public void InitializeStart(Action EventA)
    {
        WorkerthreadC = new Thread(()=>{
            // The worker holds this client's own lock for the whole action, not the Instance
            // getter's static one, so other threads can still read Instance meanwhile.
            lock (this)
            {
                EventA();
            }
        });
        WorkerthreadC.Start();
        Debug.Log("开启ZMQ订阅数据线程");
    }
    /// <summary>
    /// 关闭客户端线程
    /// </summary>
    public void CloseThread()
    {
        //强制关闭ZMQ客户端
        if (WorkerthreadC != null)
        {
            // Abort wakes the thread if it sleeps and ends it.
            WorkerthreadC.Abort();
            Debug.Log("关闭ZMQ订阅数据线程");
        }
    }
}
