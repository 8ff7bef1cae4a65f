// Test of the radar data server stand-in: what it publishes arrives through zmqclient's own receive path.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DataServer;
using DataSpace;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test runs the viewer's components against a Server started on free loopback ports with a
/// JSON feed.
/// </summary>
public class DataServerFeedTests
{
    /// <summary>
    /// One S2C_ResponseFramesData message: frame 4242 with two tracking boxes in list 0 and two
    /// points, where the second box and the second point give only a few fields.
    /// </summary>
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
        ServerOptions options = new ServerOptions { Rate = 20, CmdPort = Play.FreePort(), VideoPort = Play.FreePort() };
        // Waiting on cmdPort as well as the frame id shows the status came from this server, since
        // RunViewer replaces _sysStatus with an empty one before starting.
        RunViewer(options, Frame, viewer => { }, () => Singleton<ManageData>.instance._responseFramesData.dataFrame.id == 4242
            && Singleton<ManageData>.instance._sysStatus.cmdPort == options.CmdPort);

            // RunViewer gives up silently after 20 seconds, so a feed that never arrived fails
            // here, on the id.
            DataFrame frame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
            Assert.Equal(4242, frame.id);
            Assert.Equal(1, frame.radarID);
            Assert.Equal(12.5, frame.timestamp);
            Assert.Equal(2, frame.pointcloudlength);
            // The array keeps its fixed length of 15000 though the feed held two points;
            // pointcloudlength, 2 here, says how many are filled.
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
            // One trajectory point in the feed still yields an array of 12 entries, its first
            // holding X 11.5.
            Assert.Equal(12, box.trajectoryPoint.Length);
            Assert.Equal(8, frame.AlltrackingBoxes[0].trackingBoxes[1].ObjectId);
            Assert.Equal(2.0f, frame.AlltrackingBoxes[0].trackingBoxes[1].associated_point_edge_pos_x_m[1]);
    }

    [Fact]
    public void CameraImageAndRoadBoundReachTheirViews_WithTheirRealSize()
    {
        string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/DataServer/example.json");
        JToken roadBoundImage = JArray.Parse(File.ReadAllText(example)).First(m => (string)m["topic"] == "RoadBound");
        // The RoadBound message from the example is appended as JSON text after a camera message
        // whose id is 3 and whose fill is the RGB triple 10, 20, 30.
        string feed = @"[{""topic"": ""S2C_ResponseFramesImage"", ""value"": {""id"": 3, ""fill"": [10, 20, 30]}}, " + roadBoundImage + "]";
        Feature_ImageFrame camera = null;
        FeatureSimBound roadBound = null;
        // The views go on the viewer object, each with its Image on a named child so the two can
        // be told apart.
        RunViewer(new ServerOptions { Rate = 20, CmdPort = Play.FreePort(), VideoPort = Play.FreePort() }, feed, viewer =>
        {
            camera = viewer.AddComponent<Feature_ImageFrame>();
            camera.rawImage = Child(viewer, "camera").AddComponent<Image>();
            roadBound = viewer.AddComponent<FeatureSimBound>();
            roadBound.rawImage = Child(viewer, "roadbound").AddComponent<Image>();
            roadBound.roadBoundOBJ = Child(viewer, "roadboundOBJ");
            roadBound.roadBoundOBJ.AddComponent<MeshRenderer>();
        }, () =>
        {
            // The image feed is opened once, after a status with a nonzero video port has come in;
            // the opened field keeps later polls from invoking Open_ImageFrame again.
            if (Singleton<ManageData>.instance._sysStatus.videoPort != 0 && !opened)
            {
                opened = true;
                SingletonManager.Instance.InvokeMethod("Open_ImageFrame");
            }
            // A green value above zero at the corner pixel (719, 539) means the fill reached the
            // whole 720 by 540 texture, not only that a sprite was made.
            return camera.rawImage.sprite != null && camera.rawImage.sprite.texture.GetPixel(719, 539).g > 0
                && roadBound.rawImage.sprite != null && roadBound.rawImage.sprite.texture.width == 256;
        });

        Texture2D image = camera.rawImage.sprite.texture;
        Assert.Equal(720, image.width);
        Assert.Equal(540, image.height);
        Assert.Equal(new Color32(10, 20, 30, 255), (Color32)image.GetPixel(719, 539));
        Assert.Equal(256, roadBound.rawImage.sprite.texture.height);
    }

    /// <summary>
    /// Belongs to the camera test's wait; xUnit makes a new instance per test, so it starts false
    /// each time.
    /// </summary>
    bool opened;

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // The viewer's zmqclient (and the views that build adds) against the stand-in publishing feed, until done.
    static void RunViewer(ServerOptions options, string feed, Action<GameObject> build, Func<bool> done)
    {
        string folder = Path.Combine(Path.GetTempPath(), "dataserver-feed-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "IP"), "\"IP\": \"127.0.0.1\"");
        // The earlier path is kept and set back in finally, so later tests see their own assets.
        string previousAssets = Application.streamingAssetsPath;
        Application.SetStreamingAssetsPath(folder);

        Singleton<ManageData>.instance._sysStatus = new SysStatus();
        Server server = new Server(options, Server.Load(JArray.Parse(feed)));
        server.Start();
        GameObject viewer = new GameObject("zmq");
        try
        {
            viewer.AddComponent<SingletonManager>();
            viewer.AddComponent<zmqclient>();
            build(viewer);

            // Frames of 0.02 s with 20 ms sleeps, until done holds or 20 seconds pass.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                Engine.Frame(0.02f);
                Thread.Sleep(20);
            }
        }
        finally
        {
            // Teardown runs even if build or done throws, stopping the server before the client's
            // threads are reset through ResetThread.
            server.Stop();
            SingletonManager.Instance.InvokeMethod("ResetThread");
            UnityEngine.Object.DestroyImmediate(viewer);
            Application.SetStreamingAssetsPath(previousAssets);
            Directory.Delete(folder, true);
        }
    }

}
