// Test of the player's start: the scene as the player builds it starts up as the viewer does.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DataSpace;
using UnityEngine;
using Xunit;

public class PlayerStartTests
{
    [Fact]
    public void SceneStartsUp_ReadsItsDataFiles_AndShowsPage0()
    {
        // The StreamingAssets folder next to the test binaries holds the data files the scene
        // reads at start.
        Application.SetStreamingAssetsPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"));
        // These three values are cleared first, so the asserts show they were set during this
        // start and not left over from an earlier test.
        ManageData.instance._ip = null;
        ManageData.instance.networkMode = -1;
        ManageData.instance.HeartCount = 0;
        Play.BuildScene();
        try
        {
            for (int i = 0; i < 10; i++)
            {
                Engine.Frame(1 / 30f);
            }
            Assert.Equal("127.0.0.1", ManageData.instance._ip);
            Assert.Equal(0, ManageData.instance.networkMode);
            Assert.True(GameObject.Find("zmq").activeInHierarchy);
            // The UI component is found by its type name, and SwitchID is read through reflection.
            Component ui = GameObject.Find("MainUI").GetComponent(Scene.ComponentType("MainUI_2D"));
            Assert.Equal(0, ui.GetType().GetProperty("SwitchID").GetValue(ui));
            Assert.True(GameObject.Find("Page0").activeInHierarchy);

            // Thirty more frames (40 in all) pass before the localization table and the car bundle
            // are checked.
            for (int i = 0; i < 30; i++)
            {
                Engine.Frame(1 / 30f);
            }
            Assert.Equal("Settings", ManageData.instance._Localization_English["Settings"]);
            // The car model's bundle (a placeholder) loads: its car is made and the built-in one hidden.
            Assert.False(UnityEngine.Object.FindObjectOfType<LoadAB>()._gameObjectCar.activeSelf);
            Assert.NotNull(GameObject.Find("carbodyobj(Clone)"));
            Assert.True(ManageData.instance._allradarActionerror.ContainsKey("2"));

            // No heartbeat from a server: the connect-server popup shows; heartbeats hide it at the next count.
            var popup = ((MainUI_2D)ui).RectTransformServerPopup;
            // HeartCount is still 0, so the popup is shown.
            Assert.True(popup.activeSelf);
            ManageData.instance.HeartCount += 3;
            for (int i = 0; i < 100; i++)
            {
                // A hundred frames, about 3.3 s, give the heartbeat count time to be checked
                // again.
                Engine.Frame(1 / 30f);
            }
            Assert.False(popup.activeSelf);
        }
        finally
        {
            Engine.Quit();
        }
    }

    // Panels destroyed while the viewer runs leave the static frame, tracking-box and UDP events.
    [Fact]
    public void PanelsDestroyedWhileTheViewerRuns_LeaveTheStaticEvents()
    {
        Play.BuildScene();
        try
        {
            Engine.Frame(1 / 30f);
            foreach (Type t in new[] { typeof(CommonFeature), typeof(FeatureComparePointInfoUI), typeof(Feature_PointCloud_2D), typeof(RechargeData_2D),
                typeof(SelectBox), typeof(SetingSelectionRegionProperty), typeof(SetingSignalsMonitorProperty), typeof(SetingRadarSystemDataProperty),
                typeof(FeatureDataMonitor), typeof(OnlineData_2D), typeof(SingleBinBackData), typeof(Feature_Measure_Distance) })
            {
                // FindObjectOfType returns one instance at a time. DestroyImmediate removes it at
                // once, so the next call finds another instance or null.
                while (UnityEngine.Object.FindObjectOfType(t) is UnityEngine.Object part)
                {
                    UnityEngine.Object.DestroyImmediate(part);
                }
            }
            foreach (string e in new[] { "Feature_TrackIngBoxID.OnCallBackTrackingBox", "Feature_UpdateCallBack.OnUpdateCallBack", "UdpServer.CallBackAction" })
            {
                // Once all these panels are gone, each of these static events must be null, with
                // none of their handlers left.
                Assert.Null(Play.StaticEvent(e).GetValue(null));
            }
        }
        finally
        {
            Engine.Quit();
        }
    }

    [Fact]
    public void SubscriberThread_WhileItsActionRuns_LeavesTheSharedInstanceReadable()
    {
        var zmqc = new ZMQC();
        var running = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        // The action signals that it is running and then blocks until release is set, keeping the
        // subscriber thread inside it.
        zmqc.Instance.InitializeStart(() => { running.Set(); release.Wait(); });
        try
        {
            Assert.True(running.Wait(5000));
            // Another thread reaches the shared instance while the subscriber's action runs.
            var reader = new Thread(() => { ZMQC shared = zmqc.Instance; });
            reader.Start();
            // The reader must get zmqc.Instance within 2 s while the action is still blocked.
            Assert.True(reader.Join(2000));
        }
        finally
        {
            // Setting release in finally frees the subscriber thread even when an assert fails.
            release.Set();
        }
    }

    [Fact]
    public void CommandSocket_OnANewCommandPort_ClosesTheOldConnection()
    {
        // Port 0 lets the OS pick a free port for the old server.
        var oldServer = new TcpListener(IPAddress.Loopback, 0);
        oldServer.Start();
        SysStatus kept = ManageData.instance._sysStatus;
        SysStatus status = kept;
        status.cmdPort = (ushort)((IPEndPoint)oldServer.LocalEndpoint).Port;
        ManageData.instance._sysStatus = status;
        ManageData.instance._ip = "127.0.0.1";
        var managers = new GameObject("Managers");
        SingletonManager manager = managers.AddComponent<SingletonManager>();
        managers.AddComponent<zmqserver>();
        try
        {
            Engine.Frame(1 / 30f);
            manager.InvokeMethod("OnInitDealerSocket");
            // The test waits until the dealer socket has connected to the old server.
            Assert.True(Play.Until(() => oldServer.Pending()));
            TcpClient accepted = oldServer.AcceptTcpClient();
            // A second call with a new port must close the connection the first call made.
            status.cmdPort = Play.FreePort();
            ManageData.instance._sysStatus = status;
            manager.InvokeMethod("OnInitDealerSocket");

            // The old connection is closed: its stream comes to an end instead of timing out.
            NetworkStream stream = accepted.GetStream();
            stream.ReadTimeout = 3000;
            var buffer = new byte[64];
            // Reading until 0 means the peer closed the stream. If nothing arrives within 3 s,
            // Read throws, and the test fails.
            while (stream.Read(buffer, 0, buffer.Length) > 0)
            {
            }
        }
        finally
        {
            // The kept status is restored, and the listener is stopped before Quit.
            ManageData.instance._sysStatus = kept;
            oldServer.Stop();
            Engine.Quit();
        }
    }
}
