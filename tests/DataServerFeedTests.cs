// Test of the radar data server stand-in: what it publishes arrives through zmqclient's own receive path.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DataServer;
using DataSpace;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DataServerFeedTests
{
    const string Frame = @"[{""topic"": ""S2C_ResponseFramesData"", ""value"": {""dataFrame"": {
        ""id"": 4242, ""radarID"": 1, ""timestamp"": 12.5, ""tboxlength"": [2],
        ""AlltrackingBoxes"": [{""trackingBoxes"": [
            {""ObjectId"": 7, ""CenterX"": 12.5, ""CenterY"": -1.25, ""Length"": 4.5, ""trajectoryPoint"": [{""X"": 11.5, ""Y"": -1.0}]},
            {""ObjectId"": 8, ""CenterX"": 30.0, ""associated_point_edge_pos_x_m"": [1.0, 2.0]}]}],
        ""pointcloudlength"": 2,
        ""pointClouds"": [{""X"": 1.25, ""Y"": -3.5, ""Z"": 0.5, ""SNR_dB"": 17.0, ""sensorID"": 2}, {""X"": 40.0, ""Y"": 2.0, ""Z"": 1.0}]}}}]";

    [Fact]
    public void PublishedFrameArrivesInManageDataWithTheSameValues()
    {
        string folder = Path.Combine(Path.GetTempPath(), "dataserver-feed-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "IP"), "\"IP\": \"127.0.0.1\"");
        string previousAssets = Application.streamingAssetsPath;
        Application.SetStreamingAssetsPath(folder);

        ServerOptions options = new ServerOptions { Rate = 20, CmdPort = FreePort(), VideoPort = FreePort() };
        Server server = new Server(options, Server.Load(JArray.Parse(Frame)));
        server.Start();
        GameObject viewer = new GameObject("zmq");
        try
        {
            viewer.AddComponent<SingletonManager>();
            viewer.AddComponent<zmqclient>();

            Stopwatch clock = Stopwatch.StartNew();
            while ((Singleton<ManageData>.instance._responseFramesData.dataFrame.id != 4242 || Singleton<ManageData>.instance._sysStatus.cmdPort != options.CmdPort)
                && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Engine.Frame(0.02f);
                Thread.Sleep(20);
            }

            DataFrame frame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
            Assert.Equal(4242, frame.id);
            Assert.Equal(1, frame.radarID);
            Assert.Equal(12.5, frame.timestamp);
            Assert.Equal(2, frame.pointcloudlength);
            Assert.Equal(15000, frame.pointClouds.Length);
            Assert.Equal(1.25f, frame.pointClouds[0].X);
            Assert.Equal(-3.5f, frame.pointClouds[0].Y);
            Assert.Equal(17.0f, frame.pointClouds[0].SNR_dB);
            Assert.Equal((sbyte)2, frame.pointClouds[0].sensorID);
            Assert.Equal(40.0f, frame.pointClouds[1].X);
            Assert.Equal(2, frame.tboxlength[0]);
            TrackingBox box = frame.AlltrackingBoxes[0].trackingBoxes[0];
            Assert.Equal(7, box.ObjectId);
            Assert.Equal(12.5f, box.CenterX);
            Assert.Equal(-1.25f, box.CenterY);
            Assert.Equal(4.5f, box.Length);
            Assert.Equal(11.5f, box.trajectoryPoint[0].X);
            Assert.Equal(12, box.trajectoryPoint.Length);
            Assert.Equal(8, frame.AlltrackingBoxes[0].trackingBoxes[1].ObjectId);
            Assert.Equal(2.0f, frame.AlltrackingBoxes[0].trackingBoxes[1].associated_point_edge_pos_x_m[1]);
            Assert.Equal(options.CmdPort, Singleton<ManageData>.instance._sysStatus.cmdPort);
        }
        finally
        {
            server.Stop();
            SingletonManager.Instance.InvokeMethod("ResetThread");
            UnityEngine.Object.DestroyImmediate(viewer);
            Application.SetStreamingAssetsPath(previousAssets);
            Directory.Delete(folder, true);
        }
    }

    static ushort FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return (ushort)port;
    }
}
