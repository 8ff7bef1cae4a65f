// The viewer's scene, built in code as the app's scene holds it: objects carrying the project's own
// components, inspector references filled by reflection, blank placeholders instead of art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the viewer's whole object tree from the Objects table, then fills each component's
/// serializable fields by reflection so every reference is in place before any script starts. Build
/// makes each row's object under its parent and adds the components its spec names, and every
/// component added anywhere is queued in Pending. FillPending then fills the queued components; the
/// values it makes can add more components, which join the same queue until it is empty. Fields
/// supplies per-field specs, matched by class and field name up the base chain. Setup then adjusts
/// particular component types before a second fill pass. Roots stay inactive until the end, so
/// activation happens once, after marked objects have been switched off.
/// </summary>
public static class Scene
{
    // Object name, parent, what it carries (a spec, see Parse), active at start.
    static readonly (string Name, string Parent, string Spec, bool Active)[] Objects =
    {
        ("Managers", null, "", true),
        ("SingletonManager", "Managers", "SingletonManager", true),
        ("LocalizationManager", "Managers", "LocalizationManager", true),
        ("ManagerTrackingBoxMat", "Managers", "ManagerTrackingBoxMat", true),
        ("Feature_UpdateCallBack", "Managers", "Feature_UpdateCallBack", true),
        ("StatemachineLogic", "Managers", "StatemachineLogic", true),
        ("SendDataMethod", "Managers", "SendDataMethod", true),
        ("zmqserver", "Managers", "zmqserver", true),
        ("LoadConfig", "Managers", "LoadConfig", true),
        ("zmq", "LoadConfig", "zmqclient", false),
        ("udp", "LoadConfig", "UdpClient", false),
        ("OpenFileByWin32", "Managers", "OpenFileByWin32", true),
        ("NetPortToCheck", "Managers", "NetPortToCheck", true),
        ("UdpServer", "Managers", "UdpServer", true),
        ("WebSocketServer", "Managers", "MYWebSocketServer", true),
        ("serverProcess", "Managers", "serverProcess", true),
        ("DataExchangeDll", "Managers", "DataExchangeDll", true),
        ("ReadDataDll", "Managers", "ReadDataDll", true),

        ("MainCamera", null, "Camera CameraOrbit MainCameraProperty Feature_SelectPointCloud #MainCamera", true),
        ("LeftCamera", null, "Camera CameraOribt_LeftView", false),
        ("MovePointTagCamera", null, "Camera", true),
        ("RadarProjectionCamera", null, "Camera", true),
        ("CameraTarget", null, "", true),

        ("World", null, "", true),
        ("Grid", "World", "Feature_Draw_Grid", true),
        ("PointCloud", "World", "InstancedIndirectExample", true),
        ("GridMap", "World", "GridMap", true),
        ("CloudCollider", "World", "Feature_CloudCollider", true),
        ("TrackingBoxID", "World", "Feature_TrackIngBoxID", true),
        ("TrackingBoxLidar", "World", "Feature_TrackingBoxLidar", true),
        ("TrackingBoxDLL", "World", "Feature_TrackingBoxDLL", true),
        ("TrackingBoxBaseDLL", "World", "Feature_TrackingBoxBaseDLL", true),
        ("TrackingBoxGhost", "World", "Feature_TrackingBoxGhost", true),
        ("TrackingDebug", "World", "Feature_TrackingDebug", true),
        ("TrackingDEBUG_DLL", "World", "Feature_TrackingDEBUG_DLL", true),
        ("TrackingDEBUG_BASE_DLL", "World", "Feature_TrackingDEBUG_BASE_DLL", true),
        ("TOS_TrackBox", "World", "Feature_TOS_TrackBox", true),
        ("LabelTrackingBox", "World", "Feature_LableTrackingBox", true),
        ("FreespaceArea", "World", "FreespaceExampleClass", true),
        ("FreespaceOutline", "World", "Feature_freespace", true),
        ("FreeSpaceObstacles", "World", "FreeSpace_obstacles", true),
        ("Lanes", "World", "FeatureLanes", true),
        ("Lanes_TOS_SOD", "World", "FeatureLanes_TOS_SOD", true),
        ("GuardBar", "World", "Feature_GuardBar", true),
        ("GridManagerTwo", "World", "GridManagerTwo", true),
        ("GridManagerPloy", "World", "GridManagerPloy", true),
        ("CreatGridMap", "World", "CreatGridMap", true),
        ("ObstacleOccupancyGrid", "World", "ObstacleOccupancyGrid", true),
        ("AccuPoint", "World", "InstancedAccuPoint", true),
        ("AccumulationMap", "World", "AccumulationMap", false),
        ("GhostPointCloud", "World", "InstanceGhostPointCloud", true),
        ("SimLane", "World", "FeatureSimLane", true),
        ("SimTrackBox", "World", "FeatureTrackBox", true),
        ("SimTrafficLight", "World", "FeatureTrafficLight", true),
        ("SimBound", "World", "FeatureSimBound", true),
        ("LidarSimulatorPoint", "World", "LidarSimulatorPoint", true),
        ("CarModel", "World", "LoadAB", true),
        ("Video", "World", "VideoPlayer PlayerVideo", true),

        ("Canvas", null, "Canvas", true),
        ("MainUI", "Canvas", "MainUI_2D CommonFeature SimMain2D", true),
        ("Popup2", "MainUI", "LabelHintOptionProperty", false),
        ("BackData", "Canvas", "BackData_2D SliderClipData_2D", true),
        ("OnlineData", "Canvas", "OnlineData_2D", true),
        ("RechargeData", "Canvas", "RechargeData_2D", true),
        ("PointCloud_2D", "Canvas", "Feature_PointCloud_2D", true),
        ("PacketCount", "Canvas", "PacketCount2DUI", true),
        ("DataMonitor", "Canvas", "FeatureDataMonitor", true),
        ("ImageFrame", "Canvas", "Feature_ImageFrame", true),
        ("RadarProjection", "Canvas", "FeatureRadarProjection", true),
        ("FusionPointCameraProjection", "Canvas", "FusionPointCameraProjection", true),
        ("TrackInfo_DEBUG", "Canvas", "Feature2D_TrackInfo_DEBUG", true),
        ("TrackInfo_DEBUG_DLL", "Canvas", "Feature2D_Trackinfo_DEBUG_DLL", true),
        ("TrackInfo_DEBUG_BASE_DLL", "Canvas", "Feature2D_TrackInfo_DEBUG_BASE_DLL", true),
        ("ColorPick", "Canvas", "ColorPick", false),
        ("SingleBinBackData", "Canvas", "SingleBinBackData", true),
        ("RadarActionerror", "Canvas", "BackDataRadarActionerror", true),
        ("LabelSeting", "Canvas", "Feature_LabelSeting", true),
        ("SelectBox", "Canvas", "SelectBox", true),
        ("ComparePointInfo", "Canvas", "FeatureComparePointInfoUI", true),
        ("MeasureDistance", "Canvas", "Feature_Measure_Distance", true),
        ("ViewMove", "Canvas", "ViewMove", true),
        ("JsonView", "Canvas", "Feature_Json_View", true),
        ("JsonViewMove", "JsonView", "ScrollRect Json_View_Move", true),
        ("JsonViewTwo", "Canvas", "Feature_JsonView_Two", true),
        ("ScrollNew", "Canvas", "ScrollNew", true),
        ("ToolTip", "Canvas", "ToolTip", true),
        ("ToolTipRect", "ToolTip", "", false),
        ("ToolTipText", "ToolTipRect", "Text", true),
        ("ListTitle", "Canvas", "Title_itemProperty", true),
        ("Tools", "Canvas", "ManUITools_Popup", true),
        ("SelectionBrush", "Canvas", "SelectionBrush", true),
        ("PortCheckPopup", "Canvas", "Popup_CheckPortProperty", true),
        ("Settings", "Canvas", "SetingUIstatus LocalizationSetupUI", true),
        ("SetMultipleTrackBoxProperty", "Settings", "SetMultipleTrackBoxProperty", true),
        ("SetingPointClouldProperty", "Settings", "SetingPointClouldProperty", true),
        ("SetMultipleSensorIDProperty", "Settings", "SetMultipleSensorIDProperty", true),
        ("SetMultiplePointClouldProperty", "Settings", "SetMultiplePointClouldProperty", true),
        ("SetingOccupancyGridProperty", "Settings", "SetingOccupancyGridProperty", true),
        ("SetingRadarCameraProjectionProperty", "Settings", "SetingRadarCameraProjectionProperty", true),
        ("SetingSingleBinProperty", "Settings", "SetingSingleBinProperty", true),
        ("SetingRadarFrameProperty", "Settings", "SetingRadarFrameProperty", true),
        ("SetingRadarSystemDataProperty", "Settings", "SetingRadarSystemDataProperty", true),
        ("SetingSignalsMonitorProperty", "Settings", "SetingSignalsMonitorProperty", true),
        ("SetingProfilerProperty", "Settings", "SetingProfilerProperty", false),
        ("SetingSelectionRegionProperty", "Settings", "SetingSelectionRegionProperty", true),
        ("SetingEditDataCollectionProperty", "Settings", "SetingEditDataCollectionProperty", true),
    };

    // Fields whose filling the code needs more than the generic rules give, by DeclaringType.field.
    // Spec tokens: N* entries (lists) | =A,B entry names | =Name that object | prefab=Name a template
    // | off (starts inactive) | up (made beside the owner, not under it) | #tag | @layer | mats=N renderer materials | options=a,b (Dropdown)
    // | any other token: a component the object (each entry) carries.
    static readonly Dictionary<string, string> Fields = new Dictionary<string, string>
    {
        ["MainUI_2D.rectTransforms"] = "=Page0,Page1,Page2,Page3,Page4",
        ["MainUI_2D.allpopup"] = "=Popup0,Popup1,Popup2,Popup3,Popup4,Popup5 off",
        ["MainUI_2D.RectTransformServerPopup"] = "off",
        ["BackData_2D.All_LOG_List"] = "2*",
        ["BackData_2D.topCameraOBJ"] = "=MainCamera",
        ["BackData_2D.leftCameraOBJ"] = "=LeftCamera",
        ["BackData_2D.dropdownPlayRate"] = "options=0.5x,1x,1.5x,2x,4x,6x,8x",
        ["CameraOrbit.target"] = "=CameraTarget",
        ["ViewMove.basetransform_Top"] = "=CameraTarget",
        ["ViewMove.cameraLeft"] = "=LeftCamera",
        ["Feature_PointCloud_2D._cameraLeft"] = "=LeftCamera",
        ["Feature_PointCloud_2D.pointCloudInfoObj"] = "json_item_pointCloud_Property",
        ["MainCameraProperty.MovePointTagCamera"] = "=MovePointTagCamera",
        ["FeatureRadarProjection._cameraRadarProjection"] = "=RadarProjectionCamera",
        ["FeatureRadarProjection.prefabPoint"] = "prefab=RadarPoint Image",
        ["SetingRadarCameraProjectionProperty.cam"] = "=RadarProjectionCamera",
        ["SetingRadarCameraProjectionProperty.radarCameraProjectionObjs"] = "=RadarProjectionContent",
        ["FeatureRadarProjection.contentObj"] = "=RadarProjectionContent",
        ["ToolTip.toolTipRectTransform"] = "=ToolTipRect",
        ["ToolTip.toolTiptext"] = "=ToolTipText",
        ["ManUITools_Popup.Toos_Main_popupRect"] = "off",
        ["ManUITools_Popup.allpopup"] = "3*",
        ["SelectionBrush.drawingArea"] = "off",
        ["SelectionBrush.imageMouseCursor"] = "off",
        ["Feature_LabelSeting.canvas"] = "=LabelCanvas off",
        ["Feature_LabelRead.All_TitleObjs"] = "2* LabelTitleProperty",
        ["Feature_LabelRead.All_LabelToggleBase"] = "12* LabelProperty",
        ["LabelProperty.AllSelectLabel"] = "10*",
        ["SetMultipleSensorIDProperty.PointCloudPopupOBJ"] = "=SetingPointClouldProperty",
        ["SetingPointClouldProperty.SensorPopupOBJ"] = "=SetMultipleSensorIDProperty",
        ["SetingPointClouldProperty.buttonsColor"] = "14* ButtonCheckmark",
        ["SetingPointClouldProperty.allColorCharts"] = "14*",
        ["SetingUIstatus.scrollbars"] = "13*",
        ["SetingUIstatus.ALLSetingPage"] = "5*",
        ["SetingUIstatus._dropdownLanguages"] = "options=中文,English",
        ["SetingUIstatus.dropdown_AntiAliasingLevel"] = "options=Off,2x,4x,8x",
        ["SetingRadarSystemDataProperty.jsonViewLayerKeyNameProperties"] = "19*",
        ["JsonViewLayerKeyNameProperty.AllChildUIs"] = "20* JsonViewValueProperty off",
        ["SetingEditDataCollectionProperty.dataCollections"] = "5* EditDataTypeProperty",
        ["BackDataRadarActionerror.AllErrorObjs"] = "20*",
        ["FeatureComparePointInfoUI.pointinfoPopups"] = "2* json_item_pointCloud_Property",
        ["Feature_JsonView_Two.rectTransform_Point"] = "LoopVerticalScrollRect",
        ["Feature_JsonView_Two.rectTransform_TrackingBox"] = "LoopVerticalScrollRect",
        ["Feature_JsonView_Two.rectTransform_Point_Select"] = "LoopVerticalScrollRect",
        ["Feature_JsonView_Two.dropdown_DataType"] = "options=Point,TrackingBox,RadarActionerror,PacketCount",
        ["InstancedIndirectExample.allcolors"] = "20*",
        ["InstanceGhostPointCloud.typeColorVector4s"] = "6*",
        ["SelectBox.BoundsOBJ"] = "BoxCollider",
        ["TrackingBoxProperty.TrackBox"] = "MeshRenderer BoxCollider #TrackBox @12",
        ["TrackingBoxProperty.AllCarType"] = "5* MeshRenderer",
        ["Tos_TrackProperty.TrackBox"] = "MeshRenderer",
        ["LabelTrackBoxProperty.allBoxPoints"] = "8*",
        ["FeatureLanes_TOS_SOD.gameObjectTOS_SOD"] = "off",
        ["FreeSpaceObstaclePoly_Property.AllPolyOBJPoint"] = "34*",
        ["FreeSpaceObstaclePoly_Property.meshOBj"] = "MeshRenderer mats=2",
        ["Freespaceobstacle_Property.aLLBoxPoint"] = "8*",
        ["Freespaceobstacle_Property.colliderBox"] = "BoxCollider #obstacleBox @6",
        ["LaneProperty.AllControlPoint"] = "26*",
        ["LaneProperty.roadAreaOBJ"] = "SkinnedMeshRenderer",
        ["GuardBarProperty.AllBone"] = "31*",
        ["FeatureSimBound.roadBoundOBJ"] = "MeshRenderer",
        ["LightProperty.red"] = "MeshRenderer",
        ["LightProperty.yellow"] = "MeshRenderer",
        ["LightProperty.green"] = "MeshRenderer",
        ["BaseTrack.TrackingBoxPrefab"] = "prefab=TrackingBox TrackingBoxProperty",
        ["Feature_TrackIngBoxID.TrackingBoxPrefab"] = "prefab=TrackingBox TrackingBoxProperty",
        ["BaseTrackInfo.textPrefabOBJ"] = "prefab=TrackInfo TrackInfoProperty",
        ["Feature_TOS_TrackBox.tos_TrackingBoxPrefab"] = "prefab=TosTrackingBox Tos_TrackProperty",
        ["Feature_LableTrackingBox.TrackingBoxPrefab"] = "prefab=LabelTrackBox LabelTrackBoxProperty",
        ["FreespaceExampleClass.linesPrefab"] = "prefab=FreespaceLine FreeSpace_LineProperty",
        ["FreeSpace_obstacles.freespaceobstacle"] = "prefab=ObstacleBox Freespaceobstacle_Property",
        ["FreeSpace_obstacles.obstaclePoly"] = "prefab=ObstaclePoly FreeSpaceObstaclePoly_Property",
        ["FeatureLanes.lanelinePrefab"] = "prefab=Laneline LaneProperty",
        ["Feature_GuardBar.guardPerfabsOBJ"] = "prefab=GuardPoint MeshRenderer",
        ["Feature_Draw_Grid.rule_TextOBJ"] = "prefab=RuleText TextMesh MeshRenderer",
        ["GridManagerPloy.cellPrefab"] = "prefab=GridCell MeshRenderer",
        ["Feature_CloudCollider.prefab"] = "prefab=PointCollider BoxCollider ColliderBox_Property #PointSelectTag @14",
        ["SetingSignalsMonitorProperty.logobj"] = "prefab=SignalsLog SignalsLogProperty",
        ["SetingProfilerProperty.line"] = "prefab=ProfilerLine LineProperty",
        ["SingleBinBackData.bindataPrefabObj"] = "prefab=BinDataInfo BinDataInfoProperty",
        ["EditDataTypeProperty.button_sh"] = "up",
        ["EditDataTypeProperty.Image_areaPrefabs"] = "prefab=EditItem Image EditItemProperty",
        ["Json_View_Move.itemPrefab"] = "prefab=JsonItem json_item_pointCloud_Property",
        ["ScrollNew.itemPrefab"] = "prefab=ScrollItem json_item_id_Property",
        ["FeatureSimLane.linePrefab"] = "prefab=SimLane SimLaneProPerty",
        ["FeatureTrackBox.TrackingBoxPrefab"] = "prefab=SimTrackBox SimTrackBoxProperty",
        ["FeatureTrafficLight.TrafficLightPrefab"] = "prefab=TrafficLight LightProperty",
    };

    // Inspector values the code depends on beyond references, by component type.
    static readonly Dictionary<string, Action<Component>> Setup = new Dictionary<string, Action<Component>>
    {
        // Layer i shows radar_system_data i; layer 13 nests three sub-layers.
        ["SetingRadarSystemDataProperty"] = c =>
        {
            // Layer i gets enum value i by a plain cast, so the list order must follow the enum's
            // order.
            var layers = ((SetingRadarSystemDataProperty)c).jsonViewLayerKeyNameProperties;
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].Radar_System_Data_Type = (StructPropertyInfo.radar_system_data)i;
            }
            // Child UIs 1 to 3 of layer 13 gain a JsonViewLayerKeyNameProperty each. Add queues
            // them, so the second FillPending in Build fills their fields. This needs at least 14
            // layers and 4 children per layer, which the "19*" and "20*" specs provide.
            for (int j = 1; j <= 3; j++)
            {
                Add(layers[13].AllChildUIs[j], typeof(JsonViewLayerKeyNameProperty));
            }
        },
        // The label toggles are cached under "key-n": each group needs its own key. Title 0 is over the car type's
        // group 4 (CarTypeitemDisable hides the two together), title 1 over the other groups; each folds and unfolds its own.
        ["Feature_LabelSeting"] = c =>
        {
            var labels = (Feature_LabelSeting)c;
            var groups = labels.All_LabelToggleBase;
            for (int i = 0; i < groups.Count; i++)
            {
                // Group i gets key i + 1 as text, so group 0 has "1", group 1 has "2", and so on.
                groups[i].GetComponent<LabelProperty>().hierarchyKey = (i + 1).ToString();
            }
            // Group index 4 must exist, and at least two title objects must be present for the
            // assignments below.
            var carType = new List<GameObject> { groups[4] };
            var others = groups.Where(g => g != groups[4]).ToList();
            var titles = labels.All_TitleObjs.Select(t => t.GetComponent<LabelTitleProperty>()).ToList();
            (titles[0].ALLchildObjs, titles[0].OtherALLchildObjs) = (carType, carType);
            (titles[1].ALLchildObjs, titles[1].OtherALLchildObjs) = (others, others);
        },
        // The zoom range must hold the view presets' distances (up to 291, and 400 for the side view):
        // Update clamps to it every frame. The upper ends are those of the scripts' MapValue ranges.
        ["CameraOrbit"] = c => ((CameraOrbit)c).distanceMax = 400f,
        ["CameraOribt_LeftView"] = c => ((CameraOribt_LeftView)c).distanceMax = 500f,
        ["Json_View_Move"] = c =>
        {
            // Relies on the ScrollRect's content already being set by the first fill pass. The
            // GridLayoutGroup that Add queues is filled in the second pass.
            Add(c.GetComponent<ScrollRect>().content.gameObject, typeof(GridLayoutGroup));
            ((Json_View_Move)c).fixedCount = 10;
        },
        // Each list makes ten rows of its own row type.
        ["Feature_JsonView_Two"] = c =>
        {
            var view = (Feature_JsonView_Two)c;
            foreach (var (list, row) in new[] { (view.rectTransform_Point, "json_item_pointCloud_Property"),
                (view.rectTransform_TrackingBox, "json_item_trackingBox_Property"), (view.rectTransform_Point_Select, "json_item_pointCloud_Select_Property") })
            {
                // The template made by the first pass is destroyed and replaced by a template
                // carrying the list's own row type. For example, rectTransform_Point gets a
                // template named json_item_pointCloud_Property that carries that component. Obj
                // caches it in Templates, and its components are filled in the second pass.
                var scroll = list.GetComponent<LoopVerticalScrollRect>();
                UnityEngine.Object.DestroyImmediate(scroll.rowTemplate);
                scroll.rowTemplate = Obj(list.gameObject, "rowTemplate", Parse("prefab=" + row + " " + row));
                scroll.totalCount = 10;
            }
        },
        // The drawing area covers the screen.
        ["SelectionBrush"] = c =>
        {
            RectTransform area = ((SelectionBrush)c).drawingArea.rectTransform;
            // The area is sized to the full screen and then centred on it, so it covers the screen
            // from corner to corner.
            area.sizeDelta = new Vector2(Screen.width, Screen.height);
            area.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
        },
        ["MYWebSocketServer"] = c => ((MYWebSocketServer)c).ip = "127.0.0.1",
    };

    /// <summary>
    /// ComponentType searches this assembly before the engine's. Comp uses it to decide which
    /// references are shared, and Make uses it to decide which plain classes may be constructed.
    /// </summary>
    static readonly Assembly Project = typeof(SingletonManager).Assembly;
    /// <summary>
    /// Object names mapped to objects: every table row, plus objects created through "=Name"
    /// targets and named list entries, so later references to the same name reuse one object.
    /// </summary>
    static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();
    /// <summary>
    /// Prefab name mapped to its template, which is made once and shared by every field that names
    /// it.
    /// </summary>
    static readonly Dictionary<string, GameObject> Templates = new Dictionary<string, GameObject>();
    /// <summary>
    /// Only components added from table rows; Comp hands the first one of a matching type to fields
    /// that share a reference.
    /// </summary>
    static readonly List<Component> Placed = new List<Component>();
    /// <summary>
    /// Every component added, in order; Build runs the Setup actions over a snapshot of it.
    /// </summary>
    static readonly List<Component> All = new List<Component>();
    /// <summary>
    /// Components whose inspector fields have not been filled yet.
    /// </summary>
    static readonly Queue<Component> Pending = new Queue<Component>();
    /// <summary>
    /// Non-root objects to switch off at the end of Build; root activity is kept separately in
    /// Build's roots list.
    /// </summary>
    static readonly List<GameObject> Inactive = new List<GameObject>();
    /// <summary>
    /// Component type names to types. Build does not clear this cache, because the set of types
    /// never changes.
    /// </summary>
    static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

    /// <summary>Builds the scene and starts it (Awake/OnEnable of the active objects).</summary>
    public static void Build()
    {
        Named.Clear();
        Templates.Clear();
        Placed.Clear();
        All.Clear();
        Pending.Clear();
        Inactive.Clear();
        var roots = new List<(GameObject, bool)>();
        foreach (var row in Objects)
        {
            // A parent must appear earlier in the table than its children, or the dictionary
            // lookup throws.
            GameObject parent = row.Parent == null ? null : Named[row.Parent];
            // Canvas and everything under a UI object get a RectTransform.
            GameObject go = NewObject(row.Name, parent, row.Name == "Canvas" || IsUi(parent));
            Named[row.Name] = go;
            // The true argument records these components in Placed, which makes them candidates
            // for shared references.
            Apply(go, Parse(row.Spec), true);
            if (parent == null)
            {
                roots.Add((go, row.Active));
            }
            else if (!row.Active)
            {
                Inactive.Add(go);
            }
        }
        // The first pass fills every table component, and keeps going through everything made
        // while filling.
        FillPending();
        // A snapshot is taken because the setups call Add, which appends to All; changing the list
        // during a foreach over it would throw.
        foreach (Component c in All.ToList())
        {
            if (Setup.TryGetValue(c.GetType().Name, out Action<Component> setup))
            {
                setup(c);
            }
        }
        // The second pass fills the components the setups added and the templates they replaced.
        FillPending();
        // Marked objects are switched off before any root is switched on, so hidden children never
        // start with their root.
        foreach (GameObject go in Inactive)
        {
            go.SetActive(false);
        }
        foreach (var (root, active) in roots)
        {
            root.SetActive(active);
        }
    }

    static void FillPending()
    {
        // Fill can queue more components through Add, so the loop runs until nothing is left
        // rather than over a fixed count.
        while (Pending.Count > 0)
        {
            Fill(Pending.Dequeue());
        }
    }

    // Roots stay inactive while the scene is built, so no Awake runs before the references are in.
    static GameObject NewObject(string name, GameObject parent, bool ui)
    {
        // When ui is set the object is made with a RectTransform; otherwise it gets a plain
        // Transform.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent == null)
        {
            // Only roots are deactivated; children follow their root's state.
            go.SetActive(false);
        }
        else
        {
            // Passing false keeps the local transform at its defaults, not at the world position.
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static bool IsUi(GameObject go)
    {
        return go != null && go.transform is RectTransform;
    }

    static bool IsUi(Type t)
    {
        // Anything in the UnityEngine.UI namespace counts as UI, along with RectTransform and
        // Canvas.
        return t == typeof(RectTransform) || t == typeof(Canvas) || t.Namespace == "UnityEngine.UI";
    }

    sealed class Spec
    {
        /// <summary>
        /// The number of list entries to make; "N*" sets it directly, and "=A,B" sets it from the
        /// number of names.
        /// </summary>
        public int Count;
        public string[] Names;
        public string Target;
        public string Prefab;
        public bool Off;
        public bool Up;
        public string Tag;
        public int Layer = -1;
        public int Materials;
        public string[] Options;
        public List<Type> Components = new List<Type>();
    }

    static Spec Parse(string text)
    {
        var s = new Spec();
        // A null spec parses as empty. Tokens are tested in the order written here, so "=A,B"
        // becomes a list of names because of its comma, while "=A" becomes a single target. Any
        // unrecognised token is taken as a component type name and throws if unknown. For example,
        // "20* JsonViewValueProperty off" gives Count 20, one component and Off.
        foreach (string tok in (text ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (tok.EndsWith("*")) s.Count = int.Parse(tok.TrimEnd('*'));
            else if (tok.StartsWith("prefab=")) s.Prefab = tok.Substring(7);
            else if (tok.StartsWith("mats=")) s.Materials = int.Parse(tok.Substring(5));
            else if (tok.StartsWith("options=")) s.Options = tok.Substring(8).Split(',');
            else if (tok.StartsWith("#")) s.Tag = tok.Substring(1);
            else if (tok.StartsWith("@")) s.Layer = int.Parse(tok.Substring(1));
            else if (tok == "off") s.Off = true;
            else if (tok == "up") s.Up = true;
            else if (tok.StartsWith("=") && tok.Contains(",")) { s.Names = tok.Substring(1).Split(','); s.Count = s.Names.Length; }
            else if (tok.StartsWith("=")) s.Target = tok.Substring(1);
            else s.Components.Add(ComponentType(tok));
        }
        return s;
    }

    static Spec SpecFor(Type type, FieldInfo f)
    {
        // The walk starts from the component's actual type, so an entry keyed by a base class,
        // such as "BaseTrack.TrackingBoxPrefab", applies to its subclasses; the closest class
        // wins. Without a match, an empty Spec applies the generic rules.
        for (Type t = type; t != null; t = t.BaseType)
        {
            if (Fields.TryGetValue(t.Name + "." + f.Name, out string spec))
            {
                return Parse(spec);
            }
        }
        return new Spec();
    }

    /// <summary>The component type of that name: the project's first, then the engine's.</summary>
    public static Type ComponentType(string name)
    {
        // Built lazily on the first call. Project types are added first, and a name already
        // present is never replaced, so a project component wins over an engine component of the
        // same name. Abstract types are included, and Concrete maps them when they are added.
        if (Types.Count == 0)
        {
            foreach (Type t in Project.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
            {
                if (typeof(Component).IsAssignableFrom(t) && !Types.ContainsKey(t.Name))
                {
                    Types[t.Name] = t;
                }
            }
        }
        return Types.TryGetValue(name, out Type type) ? type : throw new ArgumentException("no component type " + name);
    }

    static void Apply(GameObject go, Spec s, bool placed = false)
    {
        if (s.Tag != null) go.tag = s.Tag;
        if (s.Layer >= 0) go.layer = s.Layer;
        // Off only records the object; it is switched off at the end of Build, after all filling
        // is done.
        if (s.Off) Inactive.Add(go);
        foreach (Type t in s.Components)
        {
            Add(go, t, placed);
        }
        // Expects the object to have a renderer, which the same spec normally adds before this
        // runs.
        if (s.Materials > 0)
        {
            go.GetComponent<Renderer>().sharedMaterials = Enumerable.Range(0, s.Materials).Select(i => Blank(go.name + i)).ToArray();
        }
        if (s.Options != null)
        {
            // Expects the object to carry a Dropdown; each option text becomes one OptionData.
            go.GetComponent<Dropdown>().options = s.Options.Select(o => new Dropdown.OptionData(o)).ToList();
        }
    }

    // Adds a component as Unity's editor would: a Button comes with its Image and label, a renderer
    // with a blank material.
    static Component Add(GameObject go, Type t, bool placed = false)
    {
        t = Concrete(t);
        // Every object already has a transform, so asking for one just returns it.
        if (typeof(Transform).IsAssignableFrom(t))
        {
            return go.transform;
        }
        // An existing component is returned as it is, so adding a type twice neither duplicates it
        // nor queues it again.
        Component c = go.GetComponent(t);
        if (c != null)
        {
            return c;
        }
        // These controls get their Image first, so it is present before the control is added.
        if (t == typeof(Button) || t == typeof(InputField) || t == typeof(Dropdown) || t == typeof(Scrollbar))
        {
            Add(go, typeof(Image));
        }
        // A MeshFilter is added before any MeshRenderer.
        if (t == typeof(MeshRenderer))
        {
            Add(go, typeof(MeshFilter));
        }
        c = go.AddComponent(t);
        // A renderer gets a blank material named after its object, unless it already has one.
        if (c is Renderer r && r.sharedMaterial == null)
        {
            r.sharedMaterial = Blank(go.name);
        }
        if (c is Button)
        {
            // A Button gets a child object named "Text" that carries a Text component, and that
            // Text is queued for filling too.
            Add(NewObject("Text", go, true), typeof(Text));
        }
        if (placed)
        {
            Placed.Add(c);
        }
        All.Add(c);
        // Queuing here is what makes FillPending reach every component, whether it came from the
        // table, a spec, a list entry or a setup.
        Pending.Enqueue(c);
        return c;
    }

    static Type Concrete(Type t)
    {
        // Abstract requests map to a common concrete type; for example, a Collider field gets a
        // BoxCollider.
        if (!t.IsAbstract) return t;
        if (typeof(Graphic).IsAssignableFrom(t)) return typeof(Image);
        if (typeof(Renderer).IsAssignableFrom(t)) return typeof(MeshRenderer);
        if (typeof(Collider).IsAssignableFrom(t)) return typeof(BoxCollider);
        if (typeof(Selectable).IsAssignableFrom(t)) return typeof(Button);
        return t;
    }

    static Material Blank(string name)
    {
        // Each blank material uses the "Standard" shader and carries the given name, which the
        // dump shows.
        return new Material(Shader.Find("Standard")) { name = name };
    }

    // The fields Unity would serialize: public or [SerializeField]. Of the engine's own components
    // only the UI references (ScrollRect.content, InputField.textComponent, ...).
    static IEnumerable<FieldInfo> InspectorFields(Type type)
    {
        // The walk stops at MonoBehaviour or Component, so the fields of those engine base classes
        // are never filled.
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly fields and fields marked NonSerialized are skipped.
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                // On engine types, only public fields of type RectTransform or a Graphic type are
                // filled.
                if (t.Assembly == typeof(GameObject).Assembly)
                {
                    if (f.IsPublic && (f.FieldType == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(f.FieldType)))
                    {
                        yield return f;
                    }
                }
                else if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                {
                    yield return f;
                }
            }
        }
    }

    /// <summary>
    /// A list is replaced when it is null, or when it is empty and its spec asks for entries. Any
    /// other field is filled only when it is null, so values already set, such as Setup's or
    /// initializers', are kept.
    /// </summary>
    static void Fill(Component c)
    {
        GameObject owner = c.gameObject;
        foreach (FieldInfo f in InspectorFields(c.GetType()))
        {
            Spec s = SpecFor(c.GetType(), f);
            Type ft = f.FieldType;
            // Arrays and List<T> are treated as collections; any other collection type is handled
            // as a single value.
            Type elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
            object value = f.GetValue(c);
            if (elem != null)
            {
                if (value == null || (((IList)value).Count == 0 && s.Count > 0))
                {
                    f.SetValue(c, NewList(ft, elem, s, owner, f.Name));
                }
            }
            else if (value == null)
            {
                // Make returns null for types it cannot produce, and the field is then left unset.
                object made = Make(ft, owner, f.Name, s);
                if (made != null)
                {
                    f.SetValue(c, made);
                }
            }
        }
    }

    static object Make(Type ft, GameObject owner, string name, Spec s)
    {
        if (ft == typeof(GameObject)) return Obj(owner, name, s);
        if (typeof(Component).IsAssignableFrom(ft)) return Comp(owner, name, ft, s);
        if (ft == typeof(Material)) return Blank(name);
        // Covers any field that can hold a Texture2D, such as Texture and Texture2D fields; each
        // gets a fresh 2x2 texture.
        if (ft.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(2, 2) { name = name };
        if (ft == typeof(Mesh)) return new Mesh { name = name };
        if (ft == typeof(string)) return "";
        if (ft == typeof(Gradient)) return new Gradient();
        // A serializable project class that is not a delegate and has a parameterless constructor
        // is created empty.
        if (ft.IsClass && ft.IsSerializable && ft.Assembly == Project && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(ft);
        }
        return null;
    }

    // A GameObject field: a template, the named object, the scene object of the field's name, or a
    // new child named after the field.
    static GameObject Obj(GameObject owner, string name, Spec s)
    {
        GameObject go;
        if (s.Prefab != null)
        {
            // A template is made once per prefab name and passed to Engine.MakePrefab. It gets a
            // RectTransform when its first owner is UI.
            if (!Templates.TryGetValue(s.Prefab, out go))
            {
                go = Templates[s.Prefab] = IsUi(owner) ? new GameObject(s.Prefab, typeof(RectTransform)) : new GameObject(s.Prefab);
                Engine.MakePrefab(go);
            }
        }
        else if (s.Target != null)
        {
            // Find creates the target under this owner if no object with that name exists yet.
            go = Find(s.Target, owner, IsUi(owner));
        }
        else if (!Named.TryGetValue(name, out go))
        {
            go = NewObject(name, owner, IsUi(owner));
        }
        // Apply runs even for a cached template or an existing object; Add's early return keeps
        // its components from being duplicated.
        Apply(go, s);
        return go;
    }

    // A component field: the named object's, the scene's one of that type (project components,
    // cameras, the canvas), or a new child carrying it.
    static Component Comp(GameObject owner, string name, Type t, Spec s)
    {
        // A reference is shared only when the spec names no target and no components, and the type
        // is a project type, a Camera or a Canvas. Placed follows table order, so a Camera field
        // receives the MainCamera row's Camera, the first Camera in the table.
        if (s.Target == null && s.Components.Count == 0 && (t.Assembly == Project || t == typeof(Camera) || t == typeof(Canvas)))
        {
            Component shared = Placed.FirstOrDefault(p => t.IsInstanceOfType(p));
            if (shared != null)
            {
                return shared;
            }
        }
        // "up" makes the new object beside the owner, under the owner's parent, so the owner must
        // have a parent.
        GameObject home = s.Up ? owner.transform.parent.gameObject : owner;
        // The new object is UI when either its owner or the component type is UI.
        GameObject go = s.Target != null ? Find(s.Target, owner, IsUi(owner) || IsUi(t)) : NewObject(name, home, IsUi(owner) || IsUi(t));
        // A component already on the object is reused; otherwise Add creates it and queues it for
        // filling.
        Component c = go.GetComponent(Concrete(t)) ?? Add(go, t);
        Apply(go, s);
        return c;
    }

    static GameObject Find(string name, GameObject owner, bool ui)
    {
        if (!Named.TryGetValue(name, out GameObject go))
        {
            // A missing name is created under this owner and registered, so every later reference
            // to it shares the same object.
            go = Named[name] = NewObject(name, owner, ui);
        }
        return go;
    }

    static IList NewList(Type ft, Type elem, Spec s, GameObject owner, string name)
    {
        // An array is created at its full size with Count slots, while a List starts empty and is
        // appended to.
        IList list = ft.IsArray ? Array.CreateInstance(elem, s.Count) : (IList)Activator.CreateInstance(ft);
        for (int i = 0; i < s.Count; i++)
        {
            object entry = null;
            if (elem == typeof(GameObject) || typeof(Component).IsAssignableFrom(elem))
            {
                bool ui = IsUi(owner) || IsUi(elem);
                // Entries take names from the spec, or else the field name plus an index. For
                // example, "2*" on All_LOG_List gives All_LOG_List0 and All_LOG_List1. With
                // "=Popup0,...,Popup5", the existing Popup2 row object is reused and the others
                // are created.
                GameObject go = s.Names != null ? Find(s.Names[i], owner, ui) : NewObject(name + i, owner, ui);
                entry = elem == typeof(GameObject) ? (object)go : go.GetComponent(Concrete(elem)) ?? Add(go, elem);
                // The spec is applied to each entry, so "20* JsonViewValueProperty off" gives
                // twenty objects, each with the component and each recorded to be switched off.
                Apply(go, s);
            }
            else if (elem.IsValueType)
            {
                // Value-type entries get their default value; entries of other class types stay
                // null.
                entry = Activator.CreateInstance(elem);
            }
            if (ft.IsArray) list[i] = entry; else list.Add(entry);
        }
        return list;
    }
}
