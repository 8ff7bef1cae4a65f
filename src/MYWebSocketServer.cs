/*
 * Hosts a WebSocket server and runs a coroutine on Unity's main thread that, about every 10 ms,
 * copies the latest point cloud and the tracking boxes in group 1 from the shared ManageData frame
 * into the protobuf message _frameDataTest. It then serializes that message, has
 * PacketData.DataSub.PacketDataSub fill _ComdataPackets from the bytes, and sends every packet to
 * every session on "/chat". Chat is the behaviour behind that path. It rebroadcasts any text it
 * receives to all sessions with a suffix appended. OnDestroy stops the server.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebSocketSharp;
using WebSocketSharp.Server;
using Google.Protobuf;
using ObvaFen.Testweb;
using PacketData;

public class MYWebSocketServer : MonoBehaviour
{
    private WebSocketServer wssv;
    /// <summary>
    /// Only PacketDataSub writes to this list here, and the broadcast loop sends whatever it holds.
    /// When pointClouds is null the list is left as it was, so the previous frame's packets go out
    /// again.
    /// </summary>
    private Google.Protobuf.Collections.RepeatedField<DataPacket> _ComdataPackets = new Google.Protobuf.Collections.RepeatedField<DataPacket>();
    private DataPacket _dataPacket = new DataPacket();
    public string ip = "192.168.10.54";
    public int port = 8088;
    void Start()
    {
        wssv = new WebSocketServer(IPAddress.Parse(ip), port);
        // Each connection to this path gets its own Chat instance. The broadcast loop looks up the
        // same "/chat" key, so the two strings must match.
        wssv.AddWebSocketService<Chat>("/chat");
        wssv.Start();
        Debug.Log("WebSocket Server Started");
        StartCoroutine(SendMessages());
    }
    IEnumerator SendMessages()
    {
        byte[] data = new byte[0];
        // This counter goes up on every pass, even when no point cloud is present, so the IDs
        // given to PacketDataSub can skip values.
        int frameID = 0;

        while (true)
        {
            // Together with the 5 ms wait before serializing, a pass that sends a frame takes at
            // least 15 ms, and an empty pass at least 10 ms.
            yield return new WaitForSeconds(0.01f);
            frameID++;
            // A null array means no frame has been received yet, so the copy and the repacking are
            // skipped.
            if (Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds != null)
            {
                //将修改后的数据赋值到要WebGL端的数据协议中
                Singleton<ManageData>.instance._frameDataTest.Ponts.Clear();
                // The loop is bounded by pointcloudlength, not by the array length, so only the
                // first pointcloudlength entries are copied. The count must not exceed the array's
                // size.
                for (int i = 0; i < Singleton<ManageData>.instance._responseFramesData.dataFrame.pointcloudlength; i++)
                {
                    Vec3D pointData = new Vec3D();
                    pointData.X = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[i].X;
                    pointData.Y = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[i].Y;
                    pointData.Z = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[i].Z;
                    pointData.Type = Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[i].type;
                    Singleton<ManageData>.instance._frameDataTest.Ponts.Add(pointData);
                }
                Singleton<ManageData>.instance._frameDataTest.Trackboxs.Clear();
                // Only tracking-box group 1 is forwarded, and tboxlength[1] gives how many boxes
                // in that group are valid.
                for (int j = 0; j < Singleton<ManageData>.instance._responseFramesData.dataFrame.tboxlength[1]; j++)
                {
                    TrackingBox trackingBox = new TrackingBox();
                    trackingBox.DataType = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].dataType;
                    trackingBox.ClassificationType = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].ClassificationType;
                    trackingBox.ObjectId = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].ObjectId;
                    trackingBox.CenterX = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].CenterX;
                    trackingBox.CenterY = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].CenterY;
                    trackingBox.CenterZ = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].CenterZ;
                    trackingBox.Yawrate = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].yawrate;
                    trackingBox.Length = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].Length;
                    trackingBox.Width = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].Width;
                    trackingBox.Height = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].Height;
                    trackingBox.Vel = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].vel;
                    trackingBox.Time = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].time;
                    trackingBox.Yaw = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].Yaw;
                    trackingBox.Heading = Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes[1].trackingBoxes[j].heading;
                    Singleton<ManageData>.instance._frameDataTest.Trackboxs.Add(trackingBox);
                }

                //Step 3：对协议进行序列化然后传输
                yield return new WaitForSeconds(0.005f);
                data = Singleton<ManageData>.instance._frameDataTest.ToByteArray();
                // Fills _ComdataPackets from the serialized bytes, tagged with this pass's
                // frameID.
                PacketData.DataSub.PacketDataSub(_ComdataPackets, frameID, data, 2000);
            }
            //broadcast to clients
            foreach (var client in wssv.WebSocketServices["/chat"].Sessions.Sessions)
            {
                if (_ComdataPackets.Count > 0)
                {
                    for (int i = 0; i < _ComdataPackets.Count; i++)
                    {
                        client.Context.WebSocket.SendAsync(_ComdataPackets[i].ToByteArray(), null);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Stopping the server closes its sessions and frees the port. The coroutine ends with the
    /// component.
    /// </summary>
    void OnDestroy()
    {
        if (wssv != null)
        {
            wssv.Stop();
            wssv = null;
            Debug.Log("WebSocket Server Stopped");
        }
    }

}
public class Chat : WebSocketBehavior
{
    private string _suffix;
    public Chat()
    {
        _suffix = String.Empty;
    }

    public string Suffix
    {
        get
        {
            return _suffix;
        }

        set
        {
            // Keeps _suffix non-null, so setting null behaves like setting an empty string.
            _suffix = value ?? String.Empty;
        }
    }

    protected override void OnMessage(MessageEventArgs e)
    {
        // Sends the message to every session, including the sender. For example, "hi" with an
        // empty suffix becomes "hiServer!".
        Sessions.Broadcast(e.Data + _suffix + "Server!");
    }
}
