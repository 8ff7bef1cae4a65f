// Job tests: pages by server mode (2), point cloud filters and colour modes (4), JSON views of frame data (18),
// simulation feed (20), port check popup (22), tool panel, list titles and brush (24).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DataServer;
using DataSpace;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests here build their views either from hand-made objects filled by Fill, Row and Prefab, or
/// from the scene through Play.BuildScene, and restore the ManageData values they change in
/// finally.
/// </summary>
public class JobTestsFeeds
{
    // What the inspector would hold: each still-null public Component or GameObject field gets a child carrying it.
    static T Fill<T>(T script) where T : Component
    {
        // Only public instance fields are filled, and only those typed GameObject or a Component
        // type.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // The cast to UnityEngine.Object makes == null use Unity's comparison, so a destroyed
            // object counts as empty and gets replaced too.
            if ((f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) && f.GetValue(script) as UnityEngine.Object == null)
            {
                var child = new GameObject(f.Name, typeof(RectTransform));
                child.transform.SetParent(script.transform);
                // A GameObject field takes the child itself, a RectTransform field the child's own
                // transform, which is a RectTransform since the child was made with one, and any
                // other field a new component of its type.
                f.SetValue(script, f.FieldType == typeof(GameObject) ? (object)child
                    : f.FieldType == typeof(RectTransform) ? child.transform : child.AddComponent(f.FieldType));
            }
        }
        return script;
    }

    /// <summary>
    /// A child of parent with one component of type T, whose fields Fill then supplies.
    /// </summary>
    static T Row<T>(Transform parent, string name) where T : Component
    {
        var row = new GameObject(name, typeof(RectTransform));
        row.transform.SetParent(parent);
        return Fill(row.AddComponent<T>());
    }

    /// <summary>
    /// Fixed array sizes of 15 box lists and 15000 points, with the points copied to the front;
    /// list 0 gets 64 box slots with the given boxes first and tboxlength[0] set to their count.
    /// </summary>
    static DataFrame Frame(PointCloudV4[] points, params TrackingBox[] boxes)
    {
        var frame = new DataFrame { tboxlength = new int[15], AlltrackingBoxes = new TrackBoxs[15], pointClouds = new PointCloudV4[15000] };
        points.CopyTo(frame.pointClouds, 0);
        frame.pointcloudlength = points.Length;
        frame.AlltrackingBoxes[0].trackingBoxes = new TrackingBox[64];
        boxes.CopyTo(frame.AlltrackingBoxes[0].trackingBoxes, 0);
        frame.tboxlength[0] = boxes.Length;
        return frame;
    }

    static GameObject Prefab<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        // Handed to Engine.MakePrefab before its component is filled; the tests assign it to a
        // view's prefab field.
        Engine.MakePrefab(go);
        Fill(go.AddComponent<T>());
        return go;
    }

    [Fact]
    public void ServerMode_Online_ShowsTheOnlinePageAndVideo_ThenRecharge_ShowsItsPage()
    {
        var root = new GameObject("ui", typeof(RectTransform));
        root.SetActive(false);
        root.AddComponent<SingletonManager>();
        MainUI_2D ui = Fill(root.AddComponent<MainUI_2D>());
        for (int i = 0; i < 5; i++)
        {
            // Five pages, each an Image row under root, listed in rectTransforms in order.
            ui.rectTransforms.Add(Row<Image>(root.transform, "Page" + i).rectTransform);
        }
        root.AddComponent<StatemachineLogic>();
        SysStatus kept = ManageData.instance._sysStatus;
        try
        {
            // Mode 1 and an interval of 1 s go in before activation; the interval is checked to
            // come back as 0.02 s.
            ManageData.instance._sysStatus = new SysStatus { mode = 1 };
            ManageData.instance._RequestintervalTime = 1;
            root.SetActive(true);
            // Page 2 alone is shown for mode 1, together with both video rects.
            Assert.True(Play.Until(() => ui.rectTransforms[2].gameObject.activeSelf && !ui.rectTransforms[0].gameObject.activeSelf));
            Assert.Equal(new[] { false, false, true, false, false }, ui.rectTransforms.Select(p => p.gameObject.activeSelf).ToArray());
            Assert.True(ui.videorect.gameObject.activeSelf && ui.videorectBack.gameObject.activeSelf);
            Assert.Equal(0.02f, ManageData.instance._RequestintervalTime);

            // Changing only the mode, to 4, moves the shown page to index 3.
            ManageData.instance._sysStatus = new SysStatus { mode = 4 };
            Assert.True(Play.Until(() => ui.rectTransforms[3].gameObject.activeSelf));
            Assert.Equal(new[] { false, false, false, true, false }, ui.rectTransforms.Select(p => p.gameObject.activeSelf).ToArray());
        }
        finally
        {
            // The status and interval go back, since ManageData is shared with other tests.
            ManageData.instance._sysStatus = kept;
            ManageData.instance._RequestintervalTime = 0.02f;
            UnityEngine.Object.DestroyImmediate(root);
        }
    }

    [Fact]
    public void PointCloud_SensorFilterHidesAPoint_AndMotionColourModeColoursTheOther()
    {
        var root = new GameObject("pointcloud", typeof(RectTransform));
        root.SetActive(false);
        root.AddComponent<SingletonManager>();
        var view = root.AddComponent<InstancedIndirectExample>();
        view.instanceMaterial = new Material(Shader.Find("Standard"));
        view.coloring_D = new Gradient();
        view.allcolors = Enumerable.Repeat(Color.white, 20).ToList();
        var panel = Row<SetingPointClouldProperty>(root.transform, "SetingPointClouldProperty");
        var sensors = Row<SetMultipleSensorIDProperty>(root.transform, "SetMultipleSensorIDProperty");
        panel.SensorPopupOBJ = sensors.gameObject;
        // Fourteen colour buttons, each with a filled ButtonCheckmark, and a colour chart per
        // button.
        for (int i = 0; i < 14; i++)
        {
            panel.buttonsColor.Add(Row<Button>(panel.transform, "color" + i));
            Fill(panel.buttonsColor[i].gameObject.AddComponent<ButtonCheckmark>());
            panel.allColorCharts.Add(new GameObject("chart" + i));
            panel.allColorCharts[i].transform.SetParent(panel.transform);
        }
        ManageData data = ManageData.instance;
        data.Is_DisPlay_Cloud = data.Is_Display_SingleFramePoint = true;
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);
            // Time at which the toggles change; the wait below needs more than 1.2 s past it.
            float started = Time.time;
            // Sensor 1 is switched on and then off; finally puts pointcloud_sensorDevice_1 back to
            // 1.
            sensors.toggle_sensorID_1.isOn = true;
            sensors.toggle_sensorID_1.isOn = false;
            sensors.gameObject.SetActive(false);
            // The popup is closed and the settings applied before the colour button is pressed.
            panel.ChangeSetingPointCloud();
            // Colour button 6 chooses the mode that later shows in _pointColorType as 6.
            panel.buttonsColor[6].onClick.Invoke();
            data._responseFramesData = new ResponseFramesData { dataFrame = Frame(new[] {
                new PointCloudV4 { X = 5, Y = 1, Z = 0.5f, sensorID = 0, type = 1, bandwidth_mode = 1, motion_status = 2 },
                new PointCloudV4 { X = 7, Y = 2, Z = 0.5f, sensorID = 1, type = 1, bandwidth_mode = 1, motion_status = 1 } }) };

            // Starts from -1, so only a later update can bring it to 1.
            data._pointCloudConfigurationCount = -1;
            int frames = 0;
            // ++frames only runs when the first two conditions hold, as && stops at the first
            // false, so more than three such polls must pass.
            Assert.True(Play.Until(() => data._pointCloudConfigurationCount == 1 && Time.time > started + 1.2f && ++frames > 3));
            var positions = new Vector4[2];
            var colors = new Vector4[2];
            view.instanceMaterial.GetBuffer("positionBuffer").GetData(positions);
            view.instanceMaterial.GetBuffer("colorBuffer").GetData(colors);
            // Point (5, 1, 0.5) is drawn at (-5, 0.5, -1), X and Y negated and Z as height, with w
            // holding data.PointCloudSize.
            Assert.Equal(new Vector4(-5, 0.5f, -1, data.PointCloudSize), positions[0]);
            // The sensor 1 point is filtered out and its slot stays zero.
            Assert.Equal(Vector4.zero, positions[1]);
            // The remaining point, motion status 2, is coloured green in this colour mode.
            Assert.Equal((Vector4)Color.green, colors[0]);
            Assert.Equal(6, data._pointColorType);
        }
        finally
        {
            // The view's thread is closed first, then the shared flags, colour type, count and
            // frame are reset.
            view.CloseThread_singlePoint();
            data.Is_DisPlay_Cloud = data.Is_Display_SingleFramePoint = data.Is_PointCloudPopupSeting = false;
            data.pointcloud_sensorDevice_1 = 1;
            data._pointColorType = -1;
            data._pointCloudConfigurationCount = 0;
            data._responseFramesData = new ResponseFramesData();
            UnityEngine.Object.DestroyImmediate(root);
        }
    }

    [Fact]
    public void PointFilter_MotionStatusSwitchedOff_HidesExactlyThePointsOfThatMotionStatus()
    {
        var moving = new PointCloudV4 { motion_status = 1, type = 2 };
        var still = new PointCloudV4 { motion_status = 2, type = 1 };
        // With the same filter arguments, motion status 1 is hidden and motion status 2 shown.
        Assert.False(Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(moving, 0, 2, 3));
        Assert.True(Seting.pointcloud.SetingPointCloudV4.ShowldDisplay(still, 0, 2, 3));
    }

    [Fact]
    public void PointSettings_MapValue_MapsTheInputRangeOntoTheOutputRange()
    {
        // 0 is the bottom of 0..10, so it maps to the bottom of 20..30.
        Assert.Equal(20f, Seting.pointcloud.SetingPointCloudV4.MapValue(0, 0, 10, 20, 30));
        // 2 is a fifth of the way along 0..10, so -5 + 0.2 × 10 = -3.
        Assert.Equal(-3f, Seting.pointcloud.SetingPointCloudV4.MapValue(2, 0, 10, -5, 5));
    }

    [Fact]
    public void JsonViews_TheScenesListsShowTheFramesValues_OfTheChosenDataType()
    {
        ResponseFramesData kept = ManageData.instance._responseFramesData;
        // One point and one tracking box in the frame, the box with three edge X values 1, 2, 3.
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = Frame(new[] { new PointCloudV4 { X = 3.5f, SNR_dB = 21 } }, new TrackingBox { ObjectId = 9, CenterX = 12.5f, associated_point_edge_pos_x_m = new[] { 1f, 2, 3 }, associated_point_edge_pos_y_m = new float[3] }) };
        Play.BuildScene();
        ScrollNew ids = UnityEngine.Object.FindObjectOfType<ScrollNew>();
        // The ID list is given 100 records for the drag checks at the end.
        ids.SetTotalCount(100);
        try
        {
            Engine.Frame(1 / 30f);
            var view = UnityEngine.Object.FindObjectOfType<Feature_JsonView_Two>();
            // The rows each list makes, named by their index.
            Transform points = view.rectTransform_Point.GetComponent<LoopVerticalScrollRect>().content;
            Transform boxes = view.rectTransform_TrackingBox.GetComponent<LoopVerticalScrollRect>().content;
            Assert.Equal(new[] { "0", "1" }, new[] { points.GetChild(0).name, points.GetChild(1).name });
            var box = boxes.GetChild(0).GetComponent<json_item_trackingBox_Property>();
            // Data type 1 shows the tracking-box list and hides the point list.
            view.dropdown_DataType.value = 1;
            Assert.True(Play.Until(() => box.Text_value_ObjectId.text == "9"));
            Assert.Equal(12.5f.ToString(), box.Text_value_CenterX.text);
            // edge_pos_2_x shows the third edge X value, 3.
            Assert.Equal("3", box.Text_value_edge_pos_2_x.text);
            Assert.False(view.rectTransform_Point.gameObject.activeSelf);
            var point = points.GetChild(0).GetComponent<json_item_pointCloud_Property>();
            // The point row stays empty while the box type is shown.
            Assert.Equal("", point.text_x.text);

            view.dropdown_DataType.value = 0;
            Assert.True(Play.Until(() => point.text_x.text == 3.5f.ToString()));
            Assert.Equal(21f.ToString(), point.text_SNR_dB.text);
            // The second point row has its title "{} 1" but no value, as the frame holds one
            // point.
            Assert.Equal("{} 1", points.GetChild(1).GetComponent<json_item_pointCloud_Property>().text_Title.text);
            Assert.Equal("", points.GetChild(1).GetComponent<json_item_pointCloud_Property>().text_x.text);
            Assert.False(view.rectTransform_TrackingBox.gameObject.activeSelf);

            // The first JSON view: its fixed count of rows, refreshed from the frame.
            var json = UnityEngine.Object.FindObjectOfType<Feature_Json_View>();
            RectTransform content = json.json_View_Move.GetComponent<ScrollRect>().content;
            // A left padding of 10 enters the sizes and positions checked below.
            content.GetComponent<GridLayoutGroup>().padding.left = 10;
            json.SwitchShowIsonObject_init_count(20);
            Engine.Frame(1 / 30f);
            // 20 records are shown with 10 rows.
            Assert.Equal(10, json.json_View_Move.dataList.Count);
            Assert.Equal(3.5f.ToString(), json.json_View_Move.dataList[0].GetComponent<json_item_pointCloud_Property>().text_x.text);
            // The scene's list runs across: as wide as its 20 rows, and the row scrolled past goes after the last.
            Assert.Equal(10 + 20 * 250f, content.sizeDelta.x);
            content.anchoredPosition = new Vector2(-300, 0);
            Engine.Frame(1 / 30f);
            // Row 9 now carries record 10, at padding 10 + half a row 125 + ten rows 2500 = 2635.
            Assert.Equal(("10", 10 + 125 + 10 * 250f), (json.json_View_Move.dataList[9].name, json.json_View_Move.dataList[9].anchoredPosition.x));
            // Fewer records than rows: no row stands for a record past the last.
            json.SwitchShowIsonObject(json.json_View_Move.itemPrefab);
            json.SwitchShowIsonObject_init_count(5);
            // With 5 records the sixth row, index 5, does not take the name of record 5.
            Assert.NotEqual("5", json.json_View_Move.dataList[5].name);

            // The ID list: a press that doesn't move leaves the rows in place; a drag down by a pitch starts them
            // at the last record, and the rows after it wrap around to the first.
            float[] rows = ids.items.Select(r => r.transform.localPosition.y).ToArray();
            // The pointer goes down at height 500; two frames without movement leave every row
            // where it was.
            Input.SetMouse(new Vector3(500, 500, 0));
            ids.OnPointerDown(null);
            Engine.Frame(1 / 30f);
            Engine.Frame(1 / 30f);
            Assert.Equal(rows, ids.items.Select(r => r.transform.localPosition.y));
            // Moving to 495, 5 pixels down, and releasing shifts the list so record 99 comes first
            // and 0 to 8 follow.
            Input.SetMouse(new Vector3(500, 495, 0));
            Engine.Frame(1 / 30f);
            ids.OnPointerUp(null);
            Assert.Equal(new[] { "99", "0", "1", "2", "3", "4", "5", "6", "7", "8" }, ids.items.Select(r => r.name));
        }
        finally
        {
            ManageData.instance._responseFramesData = kept;
            Engine.Quit();
        }
    }

    [Fact]
    public void ToolPanel_ListTitleAndBrush_OpenAndCloseFromTheirButtons_AndAHeldMousePaints()
    {
        Play.BuildScene();
        try
        {
            Engine.Frame(1 / 30f);
            var tools = UnityEngine.Object.FindObjectOfType<ManUITools_Popup>();
            // The tools button toggles its popup: open on the first click, closed on the second.
            tools.button_Tools.onClick.Invoke();
            Assert.True(tools.Toos_Main_popupRect.gameObject.activeSelf);
            tools.button_Tools.onClick.Invoke();
            Assert.False(tools.Toos_Main_popupRect.gameObject.activeSelf);
            // Index 2 shows only the third of the three popups; index 3 matches none and hides
            // them all.
            tools.Switch_Tools_Popup(2);
            Assert.Equal(new[] { false, false, true }, tools.allpopup.Select(p => p.gameObject.activeSelf).ToArray());
            tools.Switch_Tools_Popup(3);
            Assert.DoesNotContain(tools.allpopup, p => p.gameObject.activeSelf);

            var list = UnityEngine.Object.FindObjectOfType<Title_itemProperty>();
            list.button_list.onClick.Invoke();
            Assert.True(list.rectTransformchild.gameObject.activeSelf);
            list.button_list.onClick.Invoke();
            Assert.False(list.rectTransformchild.gameObject.activeSelf);

            // The drawing area covers the screen, so its pixels are the screen's.
            var brush = UnityEngine.Object.FindObjectOfType<SelectionBrush>();
            brush.buttonBrush.onClick.Invoke();
            Assert.True(brush.drawingArea.gameObject.activeSelf);
            Input.SetMouse(new Vector3(100, 100, 0));
            Input.SetMouseButton(0, true);
            // One frame with the button held at (100, 100) paints that pixel before the mouse
            // moves.
            Engine.Frame(1 / 30f);
            Input.SetMouse(new Vector3(300, 100, 0));
            var drawing = (Texture2D)brush.drawingArea.texture;
            Assert.Equal(1f, drawing.GetPixel(100, 100).a);
            // The stroke then reaches (300, 100), and (150, 100) between is painted too, so the
            // stroke is a line, not two dots; (300, 300) stays clear.
            Assert.True(Play.Until(() => drawing.GetPixel(300, 100).a == 1f));
            Assert.Equal(1f, drawing.GetPixel(150, 100).a);
            Assert.Equal(0f, drawing.GetPixel(300, 300).a);
            // Released, the stroke is cleared onto a new texture and the old one is destroyed.
            Input.SetMouseButton(0, false);
            // drawing == null uses Unity's comparison, true once the texture has been destroyed.
            Assert.True(Play.Until(() => drawing == null));
        }
        finally
        {
            Input.SetMouseButton(0, false);
            Engine.Quit();
        }
    }

    /// <summary>
    /// Four simulation topics: one lane of three points with speed 8.5 and a box of type 2, a light
    /// with status 2, the vehicle's position and heading, and one lidar point of type 2.
    /// </summary>
    const string SimFeed = @"[
        {""topic"": ""RoadLaneData"", ""value"": {""Lans"": [{""Points"": [{""X"": 0, ""Y"": 1.75}, {""X"": 20, ""Y"": 1.75}, {""X"": 40, ""Y"": 1.5}], ""Type"": 1}],
            ""Speed"": 8.5, ""TrackBoxs"": [{""Type"": 2, ""CenterPos"": {""X"": 15, ""Y"": 0, ""Z"": 0.8}, ""Width"": 1.8, ""Height"": 1.5, ""Length"": 4.5}]}},
        {""topic"": ""TrafficLightData"", ""value"": {""LightInfo"": [{""Status"": 2, ""X"": 5, ""Y"": 3, ""Z"": -2}]}},
        {""topic"": ""VehicleInfoData"", ""value"": {""VehicleWorldCoordinates"": {""X"": 10}, ""Heading"": -90}},
        {""topic"": ""PointV3Data"", ""value"": {""PointClouds"": [{""Coord"": {""X"": 20, ""Y"": 1, ""Z"": 3}, ""Type"": 2}]}}]";

    [Fact]
    public void SimulationFeed_LanesBoxesLightsAndLidarPointsFromTheDataServer()
    {
        // A temporary folder becomes the streaming assets path, with an IP file naming the
        // loopback address.
        string folder = Path.Combine(Path.GetTempPath(), "simfeed-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "IP"), "\"IP\": \"127.0.0.1\"");
        string previousAssets = Application.streamingAssetsPath;
        Application.SetStreamingAssetsPath(folder);
        var server = new Server(new ServerOptions { Rate = 20, CmdPort = Play.FreePort(), VideoPort = Play.FreePort() }, Server.Load(JArray.Parse(SimFeed)));
        server.Start();
        var root = new GameObject("sim");
        try
        {
            // 3D mode is switched on before the views are added.
            ManageData.instance._isSwitch3DMode = true;
            root.AddComponent<SingletonManager>();
            root.AddComponent<zmqclient>();
            var lanes = root.AddComponent<FeatureSimLane>();
            lanes.linePrefab = Prefab<SimLaneProPerty>("SimLane");
            Fill(lanes);
            var boxes = root.AddComponent<FeatureTrackBox>();
            boxes.TrackingBoxPrefab = Prefab<SimTrackBoxProperty>("SimTrackBox");
            Fill(boxes);
            var lights = root.AddComponent<FeatureTrafficLight>();
            lights.TrafficLightPrefab = Prefab<LightProperty>("TrafficLight");
            LightProperty light = lights.TrafficLightPrefab.GetComponent<LightProperty>();
            // The lamps get renderers so the light can set their materials; the green material is
            // named so the assertion can tell it by name.
            foreach (GameObject lamp in new[] { light.red, light.yellow, light.green })
            {
                lamp.AddComponent<MeshRenderer>();
            }
            light.mat_green = new Material(Shader.Find("Standard")) { name = "green" };
            Fill(lights);
            var lidar = root.AddComponent<LidarSimulatorPoint>();
            lidar.instanceMaterial = new Material(Shader.Find("Standard"));

            var points = new Vector4[1];
            var colors = new Vector4[1];
            // The first lane LineRenderer under lineParentOBJ, or null before a lane is drawn.
            Func<LineRenderer> line = () => lanes.lineParentOBJ.GetComponentsInChildren<LineRenderer>().FirstOrDefault();
            Assert.True(Play.Until(() =>
            {
                // Buffers are read on every poll; ?. lets polling go on while a buffer lookup
                // gives null.
                lidar.instanceMaterial.GetBuffer("positionBuffer")?.GetData(points);
                lidar.instanceMaterial.GetBuffer("colorBuffer")?.GetData(colors);
                return line() != null && boxes.TrackingBoxParentObj.GetComponentInChildren<SimTrackBoxProperty>() != null
                    && lights.TrafficLightParentObj.GetComponentInChildren<LightProperty>() != null && points[0].w > 0;
            }), "feed shown");
            // Lane points keep their X, put Y into Z and lie at height 0: (20, 1.75) becomes (20,
            // 0, 1.75).
            Assert.Equal(new[] { new Vector3(0, 0, 1.75f), new Vector3(20, 0, 1.75f), new Vector3(40, 0, 1.5f) },
                Enumerable.Range(0, line().positionCount).Select(i => line().GetPosition(i)).ToArray());
            Assert.Equal(8.5f.ToString(), lanes.text_Speed.text);
            SimTrackBoxProperty box = boxes.TrackingBoxParentObj.GetComponentInChildren<SimTrackBoxProperty>();
            // X and Z are the feed's 15 and 0.8; the scale is Width, Height, Length in that order.
            Assert.Equal(new Vector3(15, 0.75f, 0.8f), box.trackBoxObj.transform.position);
            Assert.Equal(new Vector3(1.8f, 1.5f, 4.5f), box.trackBoxObj.transform.localScale);
            // Type 2 shows the car_2 model, placed at ground height, and hides bus_1 and the plain
            // box.
            Assert.True(box.car_2.activeSelf && !box.bus_1.activeSelf && !box.trackBoxObj.activeSelf);
            Assert.Equal(new Vector3(15, 0, 0.8f), box.car_2.transform.position);
            LightProperty shown = lights.TrafficLightParentObj.GetComponentInChildren<LightProperty>();
            // The light keeps the feed's coordinates, and status 2 gives its green lamp the green
            // material.
            Assert.Equal(new Vector3(5, 3, -2), shown.transform.position);
            Assert.Equal("green", shown.green.GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal(new Vector4(8.5f, 1, 3, 0.2f), points[0]);
            Assert.Equal(new Vector4(0, 0.6588235f, 0, 1), colors[0]);

            // Destroying the lidar component must also end its worker thread within 2 seconds.
            UnityEngine.Object.DestroyImmediate(lidar);
            Assert.True(lidar.WorkerthreadC.Join(2000), "worker ends with its component");
        }
        finally
        {
            server.Stop();
            Engine.Quit();
            Application.SetStreamingAssetsPath(previousAssets);
            Directory.Delete(folder, true);
            // The simulation data held in ManageData is reset for later tests.
            ManageData.instance._frameData = new Simulation.Data.FrameData();
            ManageData.instance._trafficLightInfo = new Simulation.Data.TrafficLightInfo();
            ManageData.instance._cloudV3Data = new Simulation.Data.PointCloudV3Data();
            ManageData.instance._vehicleInfo = new Simulation.Data.VehicleInfo();
        }
    }

    [Fact]
    public void PortCheckPopup_WarnsOnlyOfTheConfiguredPortThatIsTaken()
    {
        // Port 0 lets the system choose a free port, which this listener then holds busy.
        var taken = new TcpListener(IPAddress.Loopback, 0);
        taken.Start();
        ManageData data = ManageData.instance;
        string[] kept = { data._port_FrameData, data._port_Camera, data._port_Command };
        int takenPort = ((IPEndPoint)taken.LocalEndpoint).Port;
        data._port_FrameData = Play.FreePort().ToString();
        // Three cases: a free port, text that is no port number, and the busy port.
        data._port_Camera = "not a port";
        data._port_Command = takenPort.ToString();
        var popup = new GameObject("PortCheckPopup", typeof(RectTransform));
        // The popup is activated after Fill, and its check has run by the time the assertions
        // follow.
        popup.SetActive(false);
        var check = Fill(popup.AddComponent<Popup_CheckPortProperty>());
        try
        {
            popup.SetActive(true);
            Assert.Equal(string.Format("“{0}” port is already in use", takenPort), check.text_PortC.text);
            // The free port and the non-numeric text leave their warning lines empty.
            Assert.Equal("", check.text_PortA.text);
            Assert.Equal("", check.text_PortB.text);
        }
        finally
        {
            taken.Stop();
            data._port_FrameData = kept[0];
            data._port_Camera = kept[1];
            data._port_Command = kept[2];
            UnityEngine.Object.DestroyImmediate(popup);
        }
    }
}
