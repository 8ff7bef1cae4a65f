/*
 * The instanced point-cloud view's SNR monitor flag and the WebSocket server's numbered packets
 * are both checked against frames placed in ManageData.instance._responseFramesData. Each test
 * builds its frame with FrameWithPoints and polls with Play.Until, because the components pick
 * frames up on their own schedule. Each test destroys its GameObject at the end, and the
 * point-cloud test also closes the view's thread and resets the display flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataSpace;
using UnityEngine;
using Xunit;

public class FeedTests
{
    /// <summary>
    /// Builds a frame with the fixed array sizes of 15 box lists and 15000 points, copies the given
    /// points to the front and sets pointcloudlength to their count.
    /// </summary>
    static DataFrame FrameWithPoints(params PointCloudV4[] points)
    {
        var frame = new DataFrame { tboxlength = new int[15], AlltrackingBoxes = new TrackBoxs[15], pointClouds = new PointCloudV4[15000] };
        points.CopyTo(frame.pointClouds, 0);
        frame.pointcloudlength = points.Length;
        return frame;
    }

    [Fact]
    public void PointCloud_FlagsAPointWithoutSnrForTheDataMonitor()
    {
        var go = new GameObject("points");
        go.SetActive(false);
        var view = go.AddComponent<InstancedIndirectExample>();
        view.instanceMaterial = new Material(Shader.Find("Standard"));
        view.coloring_D = new Gradient();
        view.allcolors = Enumerable.Repeat(Color.white, 20).ToList();
        go.SetActive(true);
        ManageData.instance.Is_Display_SingleFramePoint = true;
        try
        {
            // NaN in SNR_dB raises _MonitorPointCloudV4Count; the next frame, whose point has a
            // real SNR, must lower it again.
            ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = FrameWithPoints(new PointCloudV4 { X = 1, SNR_dB = float.NaN }) };
            Assert.True(Play.Until(() => ManageData.instance._MonitorPointCloudV4Count));
            ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = FrameWithPoints(new PointCloudV4 { X = 1, SNR_dB = 12 }) };
            Assert.True(Play.Until(() => !ManageData.instance._MonitorPointCloudV4Count));
            UnityEngine.Object.DestroyImmediate(go);
            Assert.True(view.WorkerthreadC.Join(2000), "worker ends with its component");
        }
        finally
        {
            view.CloseThread_singlePoint();
            ManageData.instance.Is_Display_SingleFramePoint = false;
            UnityEngine.Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void WebSocketFeed_SendsTheFramePointsInNumberedPackets()
    {
        int port = Play.FreePort();
        // 300 points, X from 0 to 299, so the frame needs more than one packet.
        var points = Enumerable.Range(0, 300).Select(i => new PointCloudV4 { X = i, Y = 2, Z = 3, type = 1 }).ToArray();
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = FrameWithPoints(points) };
        var go = new GameObject("websocket");
        go.SetActive(false);
        var server = go.AddComponent<MYWebSocketServer>();
        server.ip = "127.0.0.1";
        server.port = port;
        go.SetActive(true);
        Engine.Frame(1 / 30f);

        var packets = new List<PacketData.DataPacket>();
        using (var client = new WebSocketSharp.WebSocket("ws://127.0.0.1:" + port + "/chat"))
        {
            // OnMessage runs on the client's thread, so every access to packets takes the lock.
            client.OnMessage += (s, e) => { lock (packets) packets.Add(PacketData.DataPacket.Parser.ParseFrom(e.RawData)); };
            client.Connect();
            try
            {
                // Waits for a FrameId whose last packet, index PacketCount - 1, has come and whose
                // packets are all in.
                Assert.True(Play.Until(() => { lock (packets) return packets.Any(p => p.PacketIndex == p.PacketCount - 1 && packets.Count(q => q.FrameId == p.FrameId) == p.PacketCount); }));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
        }
        lock (packets)
        {
            var last = packets.Last(p => p.PacketIndex == p.PacketCount - 1 && packets.Count(q => q.FrameId == p.FrameId) == p.PacketCount);
            var pieces = packets.Where(p => p.FrameId == last.FrameId).OrderBy(p => p.PacketIndex).ToList();
            Assert.True(last.PacketCount > 1);
            // All packets but the last carry 2000 bytes; the payloads joined in index order parse
            // as one FrameDataTest, so the split falls on raw bytes.
            Assert.All(pieces.Take(pieces.Count - 1), p => Assert.Equal(2000, p.Payload.Length));
            var frame = ObvaFen.Testweb.FrameDataTest.Parser.ParseFrom(pieces.SelectMany(p => p.Payload.ToByteArray()).ToArray());
            Assert.Equal(300, frame.Ponts.Count);
            Assert.Equal(299f, frame.Ponts[299].X);
        }
    }
}
