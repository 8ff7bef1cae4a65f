// Tests of jobs 3, 5, 6 and 7: feature commands from the title buttons and track-box panel, tracking boxes,
// freespace and obstacles, lanes and guard rails, each through the scripts as the scene joins them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataSpace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The scene tests put back the ManageData values they change in finally and end with Engine.Quit.
/// </summary>
public class JobTestsDisplay
{
    /// <summary>
    /// Topics, or "command N" for feature commands, in the order they were sent.
    /// </summary>
    readonly List<string> sent = new List<string>();

    // Stands where zmqserver's command socket would: what SendDataMethod sends.
    void ZMQSendMoreData(string topic, byte[] data)
    {
        // Feature command payloads are decoded back into a RequestFeatureCommand so the assertion
        // can compare their Command numbers.
        sent.Add(topic == "C2S_RequestFeatureCommand" ? "command " + DataParser.TransferDataRead(new RequestFeatureCommand(), data).Command : topic);
    }

    [Fact]
    public void TitleButtonsAndZSwitches_SendTheirFeatureCommands()
    {
        var managers = new GameObject("Managers");
        // Hooks ZMQSendMoreData onto the SingletonManager, so sends made by SendDataMethod end up
        // in sent.
        managers.AddComponent<SingletonManager>().AttachMethod<string, byte[]>(ZMQSendMoreData);
        managers.AddComponent<SendDataMethod>();
        var root = new GameObject("MainUI", typeof(RectTransform));
        root.SetActive(false);
        var ui = root.AddComponent<MainUI_2D>();
        ui.videorect = (RectTransform)new GameObject("video", typeof(RectTransform)).transform;
        ui.videorectBack = (RectTransform)new GameObject("videoBack", typeof(RectTransform)).transform;
        ui.button_LoadDLL = Play.Part<Button>(root);
        Text label = Play.Part<Text>(ui.button_LoadDLL.gameObject);
        ui.button_LoadDLLComp = Play.Part<Button>(root);
        Play.Part<Text>(ui.button_LoadDLLComp.gameObject);
        var panel = root.AddComponent<SetMultipleTrackBoxProperty>();
        // Every public Toggle field of the panel gets its own toggle under root before activation.
        foreach (FieldInfo f in typeof(SetMultipleTrackBoxProperty).GetFields().Where(f => f.FieldType == typeof(Toggle)))
        {
            f.SetValue(panel, Play.Part<Toggle>(root));
        }
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);

            ui.LoadDll();
            // The first LoadDll press colours its label green, (0, 156, 52) in bytes.
            Assert.Equal(new Color(0, 156f / 255, 52f / 255), label.color);
            ui.LoadDll();
            ui.LoadDllCOMP();
            panel.toggle_Debug_Z.isOn = true;
            panel.toggle_Base_Debug_Dll_Z.isOn = true;
            panel.toggle_Base_Debug_Dll_Z.isOn = false;
            // One command per action, in order: LoadDll 1, LoadDll again 0, LoadDllCOMP 3, Debug_Z
            // on 11, Base_Debug_Dll_Z on 15 and off 14.
            Assert.Equal(new[] { "command 1", "command 0", "command 3", "command 11", "command 15", "command 14" }, sent.ToArray());
        }
        finally
        {
            Object.DestroyImmediate(root);
            Object.DestroyImmediate(managers);
            Object.DestroyImmediate(ui.videorect.gameObject);
            Object.DestroyImmediate(ui.videorectBack.gameObject);
        }
    }

    // The viewer's scene, run past the moments (1 s and 2 s) when SetingUIstatus applies the saved settings.
    static void BuildScene()
    {
        Play.BuildScene();
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame(1f);
        }
        ManageData.instance._RequestintervalTime = 0.02f;
    }

    /// <summary>
    /// Returns an array of exactly size with the given items first and defaults after; Fixed(15, 1)
    /// is a 1 followed by fourteen zeros, matching the fixed lengths the frame structures use.
    /// </summary>
    static T[] Fixed<T>(int size, params T[] first)
    {
        var all = new T[size];
        first.CopyTo(all, 0);
        return all;
    }

    [Fact]
    public void TrackingBox_IsPlacedFromTheFrame_WithItsIdAndTrajectory_AndHiddenWhenItLeaves()
    {
        ManageData data = ManageData.instance;
        // The four display flags are saved here and put back in finally, since ManageData is
        // shared by all tests.
        bool[] kept = { data.Is_DisPlay_TrackingBox_type0, data.Is_ShowTrackTrajectory, data.Is_TrackingBox_Show_ObjID, data.Is_TrackingBox_Show_TypeTag };
        // An empty frame while the scene starts, so its first frames draw no box.
        data._responseFramesData = new ResponseFramesData();
        BuildScene();
        try
        {
            data.Is_DisPlay_TrackingBox_type0 = true;
            data.Is_ShowTrackTrajectory = true;
            data.Is_TrackingBox_Show_ObjID = true;
            data.Is_TrackingBox_Show_TypeTag = false;
            var box = new TrackingBox { dataType = 0, moving_status = 1, ObjectId = 7, CenterX = 12, CenterY = -2, CenterZ = 0.5f, Length = 4.5f, Width = 1.8f, Height = 1.5f };
            box.trajectoryPoint = Enumerable.Range(1, 12).Select(i => new Point2D { X = 12 + i, Y = -2 }).ToArray();
            // List 0 counts one box, tboxlength[0] = 1, out of 300 slots; the other 14 lists are
            // empty.
            var frame = new DataFrame { tboxlength = Fixed(15, 1), AlltrackingBoxes = Fixed(15, new TrackBoxs { trackingBoxes = Fixed(300, box) }), pointClouds = new PointCloudV4[15000] };
            data._responseFramesData = new ResponseFramesData { dataFrame = frame };

            SingletonManager.Instance.InvokeMethod("OpenTrackingBox");
            GameObject parent = Object.FindObjectOfType<Feature_TrackIngBoxID>().TrackingBoxParentObj;
            TrackingBoxProperty shown = null;
            // A clone is drawn while still hidden the first time (DrawTrackBox returns early), so from the next frame on.
            Assert.True(Play.Until(() => (shown = parent.GetComponentsInChildren<TrackingBoxProperty>().FirstOrDefault())?.ObjectId == 7, 3));

            Assert.Equal(7, shown.ObjectId);
            // Frame X, Y, Z become -X, Z, -Y: centre (12, -2, 0.5) lands at (-12, 0.5, 2), and
            // Length, Width, Height become the scale in that order.
            Assert.Equal(new Vector3(-12, 0.5f, 2), shown.TrackBox.transform.localPosition);
            Assert.Equal(new Vector3(4.5f, 1.8f, 1.5f), shown.TrackBox.transform.localScale);
            Assert.True(shown.TrackBox.activeSelf);
            Assert.Equal("7", shown.ID_text.text);
            // Seven positions on the path; index 6 is (-18, 0.5, 2), the trajectory point with X
            // 18, mapped like the centre at the box's height 0.5.
            Assert.Equal(7, shown.lineRenderer.positionCount);
            Assert.Equal(new Vector3(-18, 0.5f, 2), shown.lineRenderer.GetPosition(6));
            // The one visible box is also counted in radarTrackCount.
            Assert.Equal(1, data.radarTrackCount);
            // The trajectory switched off hides the path, not the ID.
            data.Is_ShowTrackTrajectory = false;
            Assert.True(Play.Until(() => !shown.lineRenderer.gameObject.activeSelf, 3));
            Assert.True(shown.ID_text.gameObject.activeSelf);

            // The same frame object, with its box count set to 0, is wrapped anew; the whole
            // parent is then hidden, not only the box.
            frame.tboxlength[0] = 0;
            data._responseFramesData = new ResponseFramesData { dataFrame = frame };
            Assert.True(Play.Until(() => !parent.activeSelf, 3));
        }
        finally
        {
            data._responseFramesData = new ResponseFramesData();
            data.Is_DisPlay_TrackingBox_type0 = kept[0];
            data.Is_ShowTrackTrajectory = kept[1];
            data.Is_TrackingBox_Show_ObjID = kept[2];
            data.Is_TrackingBox_Show_TypeTag = kept[3];
            Engine.Quit();
        }
    }

    [Fact]
    public void LabelBox_CornersSpanTheBoxsHeight()
    {
        var go = new GameObject("LabelTrackBox");
        var label = go.AddComponent<LabelTrackBoxProperty>();
        label.labelTrackBoxParentObj = go.transform;
        label.allBoxPoints.AddRange(Enumerable.Range(0, 8).Select(i => new GameObject("corner" + i).transform));
        // A box 4 long, 2 wide and 3 high, with its centre at X 10 and Z 1.5.
        label.ShowLabelTrackBox(new TrackingBox { CenterX = 10, CenterZ = 1.5f, Length = 4, Width = 2, Height = 3 });
        // Corner 0 sits at (-12, 0, -1): -(10 + 4 / 2) along the length, 1.5 - 3 / 2 = 0 in
        // height, and half the width of 2 sideways.
        Assert.Equal(new Vector3(-12, 0, -1), label.allBoxPoints[0].position);
        // Corner 6 is the opposite top corner, (-8, 3, 1): -(10 - 2), 1.5 + 1.5 and the other half
        // width.
        Assert.Equal(new Vector3(-8, 3, 1), label.allBoxPoints[6].position);
        label.allBoxPoints.ForEach(t => Object.DestroyImmediate(t.gameObject));
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void FreespaceAreaAndObstacles_SwitchedOnInTheSettings_AreDrawnFromTheirData()
    {
        ManageData data = ManageData.instance;
        BuildScene();
        try
        {
            data.Is_obstacles_ShowPoly = true;
            data.Is_obstacles_ShowBOX = false;
            data.Is_freespaceObstaclePoly_objID = true;
            // num = 3 of 1553 slots; the three points make the triangle that the lines, outline
            // and mesh below are checked on.
            data._freeSpaceData = new FreeSpaceData { num = 3, freeSpace = Fixed(1553, new coord { X = 1, Y = 0 }, new coord { X = 20, Y = 5 }, new coord { X = 20, Y = -5 }) };
            var obstacle = new FreeSpaceObstacleData { id = 5, iTotalCountourNum = 3, fPos = new coord[8] };
            // A triangle of contour points at height 1 whose centre is (12, 0, 1).
            obstacle.fBoxCountour = Fixed(32, new coord { X = 10, Y = 0, Z = 1 }, new coord { X = 13, Y = 3, Z = 1 }, new coord { X = 13, Y = -3, Z = 1 });
            data._spaceObstacles = new FreeSpaceObstacles { ObstacleNum = 1, Objs = Fixed(192, obstacle) };

            var settings = Object.FindObjectOfType<SetingUIstatus>();
            // Each scrollbar is moved to 0 and back to 1, so a change is raised even if it already
            // stood at 1; afterwards Is_DisPlay_FreeSpaceSOD must be on.
            foreach (int area in new[] { 12, 4 })
            {
                settings.scrollbars[area].value = 0;
                settings.scrollbars[area].value = 1;
            }
            Assert.True(data.Is_DisPlay_FreeSpaceSOD);

            Transform lines = Object.FindObjectOfType<FreespaceExampleClass>().linesParentObj;
            Transform polys = Object.FindObjectOfType<FreeSpace_obstacles>().obstaclePolyParentObj;
            Assert.True(Play.Until(() => lines.GetComponentsInChildren<FreeSpace_LineProperty>().Length == 3
                && polys.GetComponentsInChildren<FreeSpaceObstaclePoly_Property>().Length == 1, 5));

            LineRenderer fan = lines.GetComponentsInChildren<FreeSpace_LineProperty>()[2].lineRenderer;
            // The third line runs from the first point (1, 0) to (20, 5), drawn as (-1, 0, 0) and
            // (-20, 0, 5).
            Assert.Equal(new Vector3(-1, 0, 0), fan.GetPosition(0));
            Assert.Equal(new Vector3(-20, 0, 5), fan.GetPosition(1));
            FreeSpaceObstaclePoly_Property poly = polys.GetComponentsInChildren<FreeSpaceObstaclePoly_Property>()[0];
            Assert.Equal(3, poly._lineRenderer.positionCount);
            // Contour point (13, 3, 1) maps to (-13, 1, -3), and the polygon's object sits at the
            // contour's centre (12, 0, 1) mapped the same way.
            Assert.Equal(new Vector3(-13, 1, -3), poly._lineRenderer.GetPosition(1));
            Assert.Equal(new Vector3(-12, 1, 0), poly.PolyObJ.transform.position);
            Assert.Equal("5", poly.text_OBJID.text);

            // The freespace-area setting draws the outline; the mesh triangulates the freespace polygon.
            LineRenderer outline = Object.FindObjectOfType<Feature_freespace>().lineRenderer;
            Assert.True(Play.Until(() => outline.positionCount == 3, 5));
            Assert.Equal(new Vector3(-20, 0.01f, -5), outline.GetPosition(1));
            MeshFilter mesh = null;
            // One triangle, three indices, built from the three freespace points.
            Assert.True(Play.Until(() => (mesh = GameObject.Find("MeshGameObject")?.GetComponent<MeshFilter>())?.sharedMesh.triangles.Length == 3, 5));
            Assert.Equal(new Vector3(-20, 0, 5), mesh.sharedMesh.vertices[2]);

            // A frame counting more obstacles than it holds (192) draws those it holds, its last one too.
            FreeSpaceObstacleData[] held = Fixed(192, obstacle);
            // Index 0 and index 191 hold the obstacle; the slots between stay default.
            held[191] = obstacle;
            data.Is_Display_SingleFramePoint = true;
            // The obstacle grid calculation is opened here and closed in finally; single-frame
            // display is on while it runs.
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenObstacleGridDataCalculate");
            data._spaceObstacles = new FreeSpaceObstacles { ObstacleNum = 200, Objs = held };
            // Two polygons, for the two real entries, and 192 occupancy entries, the held count
            // rather than the 200 claimed.
            Assert.True(Play.Until(() => polys.GetComponentsInChildren<FreeSpaceObstaclePoly_Property>().Length == 2 && data._occupancyObstacleV3.Count == 192, 5));
        }
        finally
        {
            data._freeSpaceData = new FreeSpaceData();
            data._spaceObstacles = new FreeSpaceObstacles();
            data.Is_freespaceObstaclePoly_objID = false;
            data.Is_Display_SingleFramePoint = false;
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseObstacleGridDataCalculate");
            Engine.Quit();
        }
    }

    [Fact]
    public void LanesRoadObstacleAndGuardRail_SwitchedOnByTheirKeys_AreDrawnFromTheRoadData()
    {
        ManageData data = ManageData.instance;
        BuildScene();
        try
        {
            // Borders are polynomials in X: left y = 1.75, right y = -1.75 + 0.5 x, both from X 0
            // to 24.
            var left = new tos_polyline_seg_t { valid = 1, coef_0 = 1.75f, start_x_m = 0, end_x_m = 24 };
            var right = new tos_polyline_seg_t { valid = 1, coef_0 = -1.75f, coef_1 = 0.5f, start_x_m = 0, end_x_m = 24 };
            var segment = new tos_parallel_roadseg_t { lane_num = 1, lanes = Fixed(8, new tos_parallel_laneseg_tag { road_type = 0, lbdr = left, rbdr = right }) };
            // A lane obstacle with id 9 whose contour centre is (32, 0).
            var sod = new tos_FreeSpaceObstacleData { cdl_type = CoordinateSystemTypeTOS.kSodLeadingLanes, id = 9, iTotalCountourNum = 3, fPos = new coord[8] };
            sod.fBoxCountour = Fixed(32, new coord { X = 30, Y = 1 }, new coord { X = 33, Y = 1 }, new coord { X = 33, Y = -2 });
            data._all_RoadData = new All_RoadData
            {
                _tos_Parallel_Road_T = new tos_parallel_road_t { seg_num = 1, road_segs = Fixed(8, segment) },
                trackBoxs = new TrackingBoxes_type_t { trackingBoxes = new TrackingBox_Status_t[9] },
                sodObstacle = sod,
            };
            var rails = new GuardRailList { guardrails = new GuardRailInfoOpt[2] };
            rails.guardrails[0] = new GuardRailInfoOpt { vaild = 1, coef_0 = 5, start_x_m = 0, end_x_m = 60, guardrailpnt = new Point2D[130] };
            rails.guardrails[0].guardrailpnt[0] = new Point2D { X = 10, Y = 5 };
            rails.guardrails[0].guardrailpnt[1] = new Point2D { X = 20, Y = 5 };
            // vaild = 0 on the second rail; its line B parent is expected to stay hidden.
            rails.guardrails[1] = new GuardRailInfoOpt { vaild = 0, guardrailpnt = new Point2D[130] };
            data._guardRailList = rails;
            data.Is_freespaceObstaclePoly_objID = true;
            data.Is_Display_Laneline = false;

            // Each key pair is pressed with its own frame after it, so the scene reads them one at
            // a time.
            Input.PressKeys(KeyCode.LeftControl, KeyCode.R);
            Engine.Frame(1 / 30f);
            Input.PressKeys(KeyCode.LeftControl, KeyCode.G);
            Engine.Frame(1 / 30f);
            Input.PressKeys(KeyCode.LeftControl, KeyCode.H);
            Engine.Frame(1 / 30f);

            Transform lanes = Object.FindObjectOfType<FeatureLanes>().lanelineParentOBJ;
            FreeSpaceObstaclePoly_Property road = Object.FindObjectOfType<FeatureLanes_TOS_SOD>().gameObjectTOS_SOD;
            var guard = Object.FindObjectOfType<Feature_GuardBar>();
            Assert.True(Play.Until(() => lanes.GetComponentsInChildren<LaneProperty>().Length == 1 && road.gameObject.activeInHierarchy
                && guard.lineRenderer_A.AllBone[30].position.x == -60, 5));

            LaneProperty lane = lanes.GetComponentsInChildren<LaneProperty>()[0];
            // Thirteen positions cover X 0 to 24 in steps of 2; position 12, at X 24, is the left
            // border's 1.75 drawn at Z -1.75.
            Assert.Equal(13, lane.lineRenderer_R.positionCount);
            Assert.Equal(new Vector3(-24, 0.1f, -1.75f), lane.lineRenderer_R.GetPosition(12));
            // The other line at X 24: -1.75 + 0.5 × 24 = 10.25, drawn at Z -10.25.
            Assert.Equal(new Vector3(-24, 0.1f, -10.25f), lane.lineRenderer_L.GetPosition(12));
            // Control point 13 + 1 is the second of the next 13 points, on the right border: X 2
            // gives -1.75 + 1 = -0.75, drawn at (-2, 0.1, 0.75).
            Assert.Equal(new Vector3(-2, 0.1f, 0.75f), lane.AllControlPoint[13 + 1].position);
            // The road obstacle object sits at its contour's centre, (30 + 33 + 33) / 3 = 32 along
            // X.
            Assert.Equal(new Vector3(-32, 0, 0), road.PolyObJ.transform.position);
            Assert.Equal("9", road.text_OBJID.text);
            // Bone 30 sits at the rail's end, X 60, with its offset 5 drawn at Z -5 and at height
            // 1.
            Assert.Equal(new Vector3(-60, 1, -5), guard.lineRenderer_A.AllBone[30].position);
            Assert.False(guard.lineRenderer_B.GuardBarParentObJ.activeSelf);
            // Ctrl+H: the guard points at the rail's points.
            Assert.True(Play.Until(() => guard.guardParentOBJ_0.GetChild(1).gameObject.activeSelf));
            // The guard for rail point (20, 5) is at (-20, 0.5, -5); the third point is left
            // default and its guard stays hidden.
            Assert.Equal(new Vector3(-20, 0.5f, -5), guard.guardParentOBJ_0.GetChild(1).position);
            Assert.False(guard.guardParentOBJ_0.GetChild(2).gameObject.activeSelf);

            // A lane whose left border turns invalid hides its lines and road area, and keeps the road area hidden.
            segment.lanes[0].lbdr.valid = 0;
            Assert.True(Play.Until(() => !lane.laneLineParentObJ_L.activeSelf));
            for (int i = 0; i < 3; i++)
            {
                Engine.Frame(1 / 30f);
            }
            Assert.False(lane.roadAreaOBJ.activeSelf);
        }
        finally
        {
            data._all_RoadData = new All_RoadData();
            data._guardRailList = new GuardRailList();
            data.Is_guardBar_Show_Box = false;
            data.Is_freespaceObstaclePoly_objID = false;
            data.Is_Display_Laneline = false;
            Engine.Quit();
        }
    }
}
