// Tests of the jobs: display settings and language (14), radar system data (15), picking and measuring (16),
// camera views (17), and the settings the point cloud (4) and the radar-on-camera projection (10) read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataSpace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance of this class for each test and disposes it afterwards, so every test
/// gets its own prefs folder and its own snapshot of ManageData. Field initializers run before the
/// constructor body, which is why keptPrefsFolder still holds the real path when the constructor
/// redirects it.
/// </summary>
public class JobTestsSettings : IDisposable
{
    // Each test keeps its PlayerPrefs in a folder of its own, and puts ManageData's values back at the end.
    readonly string keptPrefsFolder = Application.persistentDataPath;
    /// <summary>
    /// The GUID makes the folder name unique, so two runs never share a PlayerPrefs file or a
    /// projection config file.
    /// </summary>
    readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "radarviewer-prefs-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The snapshot is taken at construction, before the test body changes anything in ManageData.
    /// </summary>
    readonly Action restoreManageData = KeepManageData();

    public JobTestsSettings()
    {
        // From here on the PlayerPrefs file lives in prefsFolder, which is where the first test
        // reads playerprefs.json.
        Application.SetPersistentDataPath(prefsFolder);
    }

    public void Dispose()
    {
        // The real path is restored first, then the temporary folder is removed.
        Application.SetPersistentDataPath(keptPrefsFolder);
        // Some tests never write a file and so never create the folder, and Directory.Delete
        // throws on a missing folder.
        if (Directory.Exists(prefsFolder))
        {
            Directory.Delete(prefsFolder, true);
        }
        // Restoring ManageData comes last, so it runs even when nothing was written to disk.
        restoreManageData();
    }

    // ManageData's values (settings, modes, view state, frames) as they are, to be put back after the test.
    static Action KeepManageData()
    {
        // ManageData.instance is one object for the whole process, so values a test leaves in it
        // reach the next test unless they are put back.
        ManageData data = ManageData.instance;
        // Only public properties that can be both read and written are kept, and only those of
        // value type or string. Reference-typed properties and public fields are not part of the
        // snapshot. Boxing a value-typed property copies it, so later writes to the property leave
        // the kept value unchanged.
        var kept = typeof(ManageData).GetProperties().Where(p => p.CanRead && p.CanWrite && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
            .Select(p => (p, p.GetValue(data))).ToList();
        // The closure writes every kept value back through its setter, in GetProperties order, so
        // any side effects of those setters run again.
        return () => kept.ForEach(k => k.Item1.SetValue(data, k.Item2));
    }

    /// <summary>
    /// Runs n frames at a 30 fps step, each 1/30 s of game time.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame(1 / 30f);
        }
    }

    // Frames of game time: the settings read their saved values 1 s and 2 s after start.
    static void Run(float seconds)
    {
        // Runs in 0.25 s steps while t < seconds. Run(2.5f) gives 10 frames (t = 0 to 2.25),
        // Run(1.5f) gives 6 and Run(0.5f) gives 2. Because 0.25 is exact in binary, the sum never
        // drifts.
        for (float t = 0; t < seconds; t += 0.25f)
        {
            Engine.Frame(0.25f);
        }
    }

    [Fact]
    public void DisplaySettings_KeptInPlayerPrefs_AndTheLanguageAppliedAtTheNextStart()
    {
        ManageData data = ManageData.instance;
        try
        {
            Play.BuildScene();
            // 2.5 s is past both delayed reads, so the asserts below see the saved values rather
            // than the defaults.
            Run(2.5f);
            var settings = GameObject.Find("Settings").GetComponent<SetingUIstatus>();
            var labels = settings.GetComponent<LocalizationSetupUI>();
            // Before any change, the labels are in English and the tracking-box display is on.
            Assert.Equal("Settings", labels.textSettings.text);
            Assert.True(data.Is_DisPlay_TrackingBox);

            // Together these three calls change the language to the one at dropdown index 0 and
            // turn the tracking-box display off. Both changes are checked here and again after the
            // restart.
            settings._dropdownLanguages.value = 0;
            settings.Switch_Scrollbar(settings.scrollbars[1]);
            settings.SaveSetConfig(1);
            Assert.Equal("设置", labels.textSettings.text);
            Assert.Equal("激光", labels.textLidar.text);
            Assert.False(data.Is_DisPlay_TrackingBox);
            // Ends the first run. The second BuildScene starts a new scene in the same process.
            Engine.Quit();

            // The next start: ManageData as a new process has it, the settings only in the PlayerPrefs file.
            data.Is_DisPlay_TrackingBox = true;
            // The singleton is reset together with the line above, so whatever the restart shows
            // can only come from the PlayerPrefs file.
            data._LanguagesID = 1;
            Play.BuildScene();
            Run(2.5f);
            settings = GameObject.Find("Settings").GetComponent<SetingUIstatus>();
            Assert.Equal("设置", settings.GetComponent<LocalizationSetupUI>().textSettings.text);
            // The scrollbar value, the language and the tracking-box flag all come back from the
            // saved prefs.
            Assert.Equal(0f, settings.scrollbars[1].value);
            Assert.False(data.Is_DisPlay_TrackingBox);
            // The saved language key holds 0, the dropdown index chosen above. The file sits under
            // prefsFolder, which confirms the constructor's redirect.
            Assert.Contains("\"Is_ChangeLanguages\": 0", File.ReadAllText(Path.Combine(prefsFolder, "playerprefs.json")));
        }
        finally
        {
            Engine.Quit();
        }
    }

    [Fact]
    public void SettingsPage_BandwidthAndPeakControls_FilterTheDrawnPoints()
    {
        ManageData data = ManageData.instance;
        try
        {
            Play.BuildScene();
            Run(2.5f);
            var settings = GameObject.Find("Settings").GetComponent<SetingUIstatus>();
            // Setting the toggle on and then off leaves it off and fires at least one change
            // event, whatever state it started in. Unity's Toggle only raises onValueChanged when
            // the value actually changes.
            settings.toggle_Bandwidthmode1.isOn = true;
            settings.toggle_Bandwidthmode1.isOn = false;
            settings.inputField_Is_Peak.text = "0";
            // The chained assignment sets all three flags to true.
            data.Is_DisPlay_Cloud = data.Is_Display_SingleFramePoint = data.Is_PointCloudPopupSeting = true;
            // The array is full size, but pointcloudlength = 3 means only entries 0 to 2 count.
            // The rest stay default.
            var points = new PointCloudV4[15000];
            // The three points differ only in bandwidth_mode and Is_peak, so the expected count of
            // 1 is decided by the bandwidth and peak settings made above.
            points[0] = new PointCloudV4 { X = 1, motion_status = 1, bandwidth_mode = 1 };
            points[1] = new PointCloudV4 { X = 2, motion_status = 1, bandwidth_mode = 2 };
            points[2] = new PointCloudV4 { X = 3, motion_status = 1, bandwidth_mode = 2, Is_peak = 1 };
            data._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { pointcloudlength = 3, pointClouds = points } };
            // The -1 start value keeps the wait on the next line from passing on a count left over
            // from an earlier frame. It waits up to Until's default of 10 s.
            data._pointCloudConfigurationCount = -1;
            Assert.True(Play.Until(() => data._pointCloudConfigurationCount == 1));
        }
        finally
        {
            Engine.Quit();
        }
    }

    [Fact]
    public void CameraProjection_ATypedFieldOfView_SurvivesANudge_AndIsSaved()
    {
        string keptAssets = Application.streamingAssetsPath;
        // The panel reads its config from streamingAssetsPath. Pointing that at prefsFolder lets
        // Dispose delete the file along with the folder.
        Application.SetStreamingAssetsPath(prefsFolder);
        // The constructor only redirects the path; it does not create the folder.
        Directory.CreateDirectory(prefsFolder);
        string config = Path.Combine(prefsFolder, "RadarCameraProjection");
        File.WriteAllText(config, "\"CameraProjection_posX\":0,\"CameraProjection_posY\":0,\"CameraProjection_fieldOfView\":30");
        // Place gives each public reference field of the panel its own new child, including cam
        // and the buttons used below.
        var panel = Play.Place<SetingRadarCameraProjectionProperty>("Projection");
        try
        {
            // The test waits until the loaded field of view (30) has been applied.
            Assert.True(Play.Until(() => panel.cam.fieldOfView == 30));
            panel.inputField_Camera.text = "42";
            // After typing 42, the right button is pressed. The assert demands exactly 42
            // afterwards: the press must neither change the field of view nor fall back to the
            // loaded 30.
            panel.buttonRIGHT.onClick.Invoke();
            Assert.Equal(42f, panel.cam.fieldOfView);
            panel.buttonSave.onClick.Invoke();
            Assert.Contains("\"CameraProjection_fieldOfView\": 42.0", File.ReadAllText(config));
        }
        finally
        {
            // The asset path is restored before Quit, so later scenes read the real
            // StreamingAssets again.
            Application.SetStreamingAssetsPath(keptAssets);
            Engine.Quit();
        }
    }

    [Fact]
    public void RadarProjection_AFrameOfMorePointsThanItsPool_ShowsThoseItHas_AndTheNextFrame()
    {
        // The frame holds 2049 points, one more than the 2048 children expected below. It is set
        // before Place, so the panel's first frames already see it.
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { pointcloudlength = 2049, pointClouds = new PointCloudV4[15000] } };
        var projection = Play.Place<FeatureRadarProjection>("RadarProjection");
        try
        {
            Transform points = projection.contentObj;
            // The pool stays at 2048 children and the last one is shown. The point beyond the pool
            // is dropped, and the 2048 it has room for are drawn.
            Assert.True(Play.Until(() => points.childCount == 2048 && points.GetChild(2047).gameObject.activeSelf));
            ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { pointcloudlength = 1, pointClouds = new PointCloudV4[15000] } };
            // After a one-point frame, child 1 must be hidden within 2 s, so pool entries beyond
            // the new count are switched off.
            Assert.True(Play.Until(() => !points.GetChild(1).gameObject.activeSelf, 2));
        }
        finally
        {
            // The frame is emptied in finally, so no later test starts with this frame's
            // 15000-entry array.
            ManageData.instance._responseFramesData = new ResponseFramesData();
            Engine.Quit();
        }
    }

    [Fact]
    public void RadarSystemData_FromTheServer_ShowsInTheUnfoldedLayers_AndCopiesAsJson()
    {
        // The feed is one message: the topic, then a value with a frame count of 4242, a vehicle
        // length of 4800 and an input voltage of 1234.
        const string feed = @"[{""topic"": ""S2C_Radar_System_Data_T"", ""value"": {""header"": {""frame_cnt"": 4242},
            ""vehicle_type_info"": {""vehicle_length_mm"": 4800}, ""key_monitor_info"": {""vol_info"": {""vol_input"": 1234}}}}]";
        Application.SetStreamingAssetsPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"));
        // The server sends at rate 20 on two ports taken from FreePort, so parallel runs don't
        // collide on fixed ports.
        var server = new DataServer.Server(new DataServer.ServerOptions { Rate = 20, CmdPort = Play.FreePort(), VideoPort = Play.FreePort() },
            DataServer.Server.Load(Newtonsoft.Json.Linq.JArray.Parse(feed)));
        // The server starts before the scene is built, so the scene's connection finds it.
        server.Start();
        Play.BuildScene();
        try
        {
            Frames(2);
            var panel = GameObject.Find("SetingRadarSystemDataProperty").GetComponent<SetingRadarSystemDataProperty>();
            List<JsonViewLayerKeyNameProperty> layers = panel.jsonViewLayerKeyNameProperties;
            // The test relies on layer 0 holding frame_cnt at child 2, and on layer 13 holding the
            // voltage layer at child 1.
            layers[0].button_Flod.onClick.Invoke();
            layers[13].button_Flod.onClick.Invoke();
            // One frame lets the unfolded layer's children exist before the test reaches into
            // them.
            Frames(1);
            var voltages = layers[13].AllChildUIs[1].GetComponent<JsonViewLayerKeyNameProperty>();
            voltages.button_Flod.onClick.Invoke();
            Text frameCount = layers[0].AllChildUIs[2].GetComponent<JsonViewValueProperty>().text_value;
            Text input = voltages.AllChildUIs[0].GetComponent<JsonViewValueProperty>().text_value;
            // The spaces around each number make the match exact: a text such as 42420 would not
            // satisfy " 4242 ".
            Assert.True(Play.Until(() => frameCount.text.Contains(" 4242 ") && input.text.Contains(" 1234 ")));
            // The value is visible because its parent layer is unfolded.
            Assert.True(layers[0].AllChildUIs[2].activeInHierarchy);
            // Layer 3 is never unfolded in this test, and its value text is expected to be empty.
            Assert.True(string.IsNullOrEmpty(layers[3].AllChildUIs[1].GetComponent<JsonViewValueProperty>().text_value.text));

            panel.button_Copy.onClick.Invoke();
            // The clipboard holds indented JSON, with ": " spacing, carrying the server's vehicle
            // length.
            Assert.Contains("\"vehicle_length_mm\": 4800", GUIUtility.systemCopyBuffer);
            layers[0].button_Flod.onClick.Invoke();
            // Pressing the fold button again hides the child itself (activeSelf), not just its
            // parent.
            Assert.False(layers[0].AllChildUIs[2].activeSelf);
        }
        finally
        {
            // The server is stopped before Quit, so its sockets don't stay open into the next
            // test.
            server.Stop();
            Engine.Quit();
        }
    }

    // The mouse moves to the screen point of a world point (y = 0) seen from the camera, and clicks there.
    static void Click(Camera camera, Vector3 world)
    {
        // Pointer move, press and release each get their own frame, so Update sees the move, the
        // button going down and the button coming up as separate events.
        Input.SetMouse(camera.WorldToScreenPoint(world));
        Frames(1);
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(1);
    }

    [Fact]
    public void Picking_ComparesAPoint_MeasuresADistance_AndSendsTheBoxSelectedRegionOverUdp()
    {
        ManageData data = ManageData.instance;
        var points = new PointCloudV4[15000];
        // The clicks below imply the drawing maps data (X, Y) to world (-X, 0, -Y). Point 0 at X =
        // 10, Y = 2 is drawn at (-10, 0, -2). Point 1 at X = 20, Y = -3 is drawn at (-20, 0, 3),
        // outside every click and box used here.
        points[0] = new PointCloudV4 { X = 10, Y = 2, Z = 0, SNR_dB = 17, motion_status = 1, bandwidth_mode = 1 };
        points[1] = new PointCloudV4 { X = 20, Y = -3, Z = 0, motion_status = 1, bandwidth_mode = 1 };
        data._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { radarID = 7, pointcloudlength = 2, pointClouds = points,
            tboxlength = new int[15], AlltrackingBoxes = new TrackBoxs[15] } };
        data._sysStatus = new SysStatus { mode = 3 };
        data.Is_Display_SingleFramePoint = true;
        Play.BuildScene();
        var region = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 8002)) { Client = { ReceiveTimeout = 3000 } };
        try
        {
            // 1.5 s is six frames, past the 1 s read of saved settings.
            Run(1.5f);
            Camera top = Camera.main;
            // All clicks below are turned into screen points with this top camera.
            top.GetComponent<CameraOrbit>().Switch_View_Top();
            var compare = GameObject.Find("ComparePointInfo").GetComponent<FeatureComparePointInfoUI>();
            compare.OnSelectPointCloudCompareInfo();
            Frames(2);
            Click(top, new Vector3(-10, 0, -2));
            // The popup shows point 0's SNR of 17, so the click at (-10, 0, -2) picked point 0.
            Assert.Equal("17", compare.pointinfoPopups[0].GetComponent<json_item_pointCloud_Property>().text_SNR_dB.text);
            Assert.True(Play.Until(() => compare.pointinfoPopups[0].gameObject.activeSelf, 3));
            // The popup sits on the point's screen position. Distance 0 is checked to 2 decimal
            // places.
            Assert.Equal(0f, Vector3.Distance(top.WorldToScreenPoint(new Vector3(-10, 0, -2)), compare.pointinfoPopups[0].transform.position), 2);

            var measure = GameObject.Find("MeasureDistance").GetComponent<Feature_Measure_Distance>();
            measure.ShowMeasureLine();
            Click(top, new Vector3(-10, 0, -2));
            Click(top, new Vector3(-10, 0, -6));
            // The two clicks lie 4 apart along z: from -2 to -6 gives |−6 − (−2)| = 4, shown as
            // "4m".
            Assert.Equal("4m", measure.text_distance.text);
            Assert.True(measure.measureB.enabled);
            // Closed after a first click, the next click starts a new measurement.
            Click(top, new Vector3(-10, 0, -2));
            measure.buttonCloseMeasure.onClick.Invoke();
            Click(top, new Vector3(-10, 0, -6));
            Assert.False(measure.measureB.enabled);
            Assert.True(measure.measureDistanceLine.enabled);

            GameObject.Find("CloudCollider").GetComponent<Feature_CloudCollider>().OnSelectRectanglePointCloud();
            // The drag spans world x from -12 to -8 and z from -4 to 0. That box contains point 0
            // at (-10, -2) but not point 1, hence "Select: 1".
            Input.SetMouse(top.WorldToScreenPoint(new Vector3(-8, 0, 0)));
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouse(top.WorldToScreenPoint(new Vector3(-12, 0, -4)));
            Frames(1);
            Input.SetMouseButton(0, false);
            // Two frames after the release let the selection be counted and the region data
            // written.
            Run(0.5f);
            Assert.Equal("Select: 1", GameObject.Find("SelectBox").GetComponent<SelectBox>().Select_RectanglePointCount.text);
            PointsCoordStr[] corners = data._udpPkInfo_RegionData.data.baselink_pnts_coord;
            // The corners come back in data coordinates, world (-x, -z): (-8, 0) becomes (8, 0)
            // and (-12, -4) becomes (12, 4). Rounding to 3 decimals absorbs error from the
            // screen-to-world conversion.
            Assert.Equal(new[] { 8f, 0f, 12f, 4f }, new[] { corners[0].x, corners[0].y, corners[1].x, corners[1].y }.Select(v => (float)Math.Round(v, 3)));
            var panel = GameObject.Find("SetingSelectionRegionProperty").GetComponent<SetingSelectionRegionProperty>();
            // The label is built from corner 1, so it reads "max x:12".
            Assert.Equal("max x:" + corners[1].x, panel.textmax_x.text);

            // After a one-byte datagram reaches port 8001, the test expects the send button to
            // become enabled within 3 s.
            region.Send(new byte[] { 1 }, 1, new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 8001));
            Assert.True(Play.Until(() => panel.button_Send.enabled, 3));
            panel.button_Send.onClick.Invoke();
            var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            // The datagram received on 8002 must equal the region struct serialized from offset 0.
            Assert.Equal(DataParser.StructToBytes(data._udpPkInfo_RegionData, 0), region.Receive(ref from));

            // Points picked from a smaller frame than before leave no collider of the larger frame's points.
            var colliders = GameObject.Find("CloudCollider").GetComponent<Feature_CloudCollider>();
            // Collider "1" belongs to the frame's second point, so it is shown while the frame has
            // 2 points.
            Assert.True(colliders.transformColliderOBJ.Find("1").gameObject.activeSelf);
            ResponseFramesData smaller = data._responseFramesData;
            smaller.dataFrame.pointcloudlength = 1;
            // The changed frame is written back through ManageData before picking starts again.
            data._responseFramesData = smaller;
            colliders.OnSelectPointCloud();
            Assert.True(Play.Until(() => !colliders.isSelect, 3));
            // After picking from a one-point frame, the second point's collider is hidden.
            Assert.False(colliders.transformColliderOBJ.Find("1").gameObject.activeSelf);
            // A frame of more points than colliders is picked from too.
            smaller.dataFrame.pointcloudlength = colliders.Count + 1;
            data._responseFramesData = smaller;
            colliders.OnSelectPointCloud();
            Assert.True(Play.Until(() => !colliders.isSelect, 3));
            Assert.True(colliders.transformColliderOBJ.Find("1").gameObject.activeSelf);
        }
        finally
        {
            region.Close();
            Engine.Quit();
        }
    }

    [Fact]
    public void CameraViews_PresetsZoomPanAndOrbit()
    {
        ManageData data = ManageData.instance;
        Play.BuildScene();
        try
        {
            Frames(2);
            CameraOrbit orbit = GameObject.Find("MainCamera").GetComponent<CameraOrbit>();
            Camera top = orbit.GetComponent<Camera>();
            Transform target = GameObject.Find("CameraTarget").transform;

            orbit.Switch_View_Top_100();
            Frames(1);
            Assert.True(top.orthographic);
            // The top-100 preset is orthographic with size 78 and sets View3D_2D to 2.
            Assert.Equal(78f, top.orthographicSize);
            Assert.Equal(2, data.View3D_2D);

            Input.SetScroll(0.2f);
            Frames(1);
            // A scroll of 0.2 shrinks the size by 0.2 × MouseScrollWhellSpeed. With a speed of 10,
            // for example, 78 becomes 76.
            Assert.Equal(78f - 0.2f * data.MouseScrollWhellSpeed, top.orthographicSize, 3);

            Vector3 camera0 = top.transform.position;
            Vector3 target0 = target.position;
            Input.PressKeys(KeyCode.D);
            Frames(1);
            // One frame of D moves 50 units per second for 1/30 s, about 1.667 units along the
            // camera's right.
            Vector3 step = top.transform.right * 50f / 30f;
            Assert.Equal(0f, Vector3.Distance(camera0 + step, top.transform.position), 3);
            // The target moves by the same step as the camera, so panning doesn't turn the view.
            Assert.Equal(0f, Vector3.Distance(target0 + step, target.position), 3);

            orbit.Switch_View_Persp();
            Frames(1);
            Assert.Equal(3, data.View3D_2D);
            Assert.False(top.orthographic);
            // The perspective view puts the camera 30.5 units from the target.
            Assert.Equal(30.5f, Vector3.Distance(top.transform.position, target.position), 3);
            Quaternion before = top.transform.rotation;
            Input.SetMouse(new Vector3(900, 500, 0));
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouse(new Vector3(960, 500, 0));
            // The drag moves 60 pixels right with the button held over three frames.
            Frames(3);
            Input.SetMouseButton(0, false);
            Frames(1);
            Assert.True(Quaternion.Angle(before, top.transform.rotation) > 1f);
            // The rotation changes by more than 1 degree while the distance stays 30.5, so the
            // drag orbits around the target.
            Assert.Equal(30.5f, Vector3.Distance(top.transform.position, target.position), 3);

            CameraOribt_LeftView left = GameObject.Find("ViewMove").GetComponent<ViewMove>().cameraLeft.GetComponent<CameraOribt_LeftView>();
            Input.PressKeys(KeyCode.Q);
            Frames(1);
            Assert.True(left.gameObject.activeInHierarchy);
            // Q switches to the left camera and deactivates the main one.
            Assert.False(top.gameObject.activeInHierarchy);
            left.Switch_View_Left_100();
            Frames(1);
            Assert.Equal(100f, left.GetComponent<Camera>().orthographicSize);
            // The left-100 preset sets an orthographic size of 100 and a fixed position. Vector3
            // equality here is exact.
            Assert.Equal(new Vector3(-120f, 0, 383), left.transform.position);
        }
        finally
        {
            Engine.Quit();
        }
    }
}
