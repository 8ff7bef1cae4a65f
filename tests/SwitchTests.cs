/*
 * Tests for display components that share the ManageData.instance singleton. They check that
 * turning a switch off, or destroying a component, ends its worker thread. They also check that
 * the obstacle buffer holds its cells, that instanced materials are drawn on each frame, and that
 * the edit-data panel subscribes and unsubscribes its topic. Each test builds its objects under an
 * inactive root, wires them, and only then activates the root. Shared flags and lists are reset in
 * finally blocks so later tests start from the same state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using DataSpace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Also holds the topics list that the edit-data test fills through the manager's attached handler.
/// </summary>
public class SwitchTests
{
    [Fact]
    public void OccupancyGrid_TrackBoxSwitchOffStopsTheGridCalculation()
    {
        var root = new GameObject("grid");
        // Unity defers Awake and OnEnable of components added to an inactive object, so the panel
        // fields below are set before its start-up code reads them.
        root.SetActive(false);
        root.AddComponent<SingletonManager>();
        var grid = root.AddComponent<GridManagerTwo>();
        var panel = root.AddComponent<SetingOccupancyGridProperty>();
        panel.pointToggle = Play.Part<Toggle>(root);
        panel.trockBoxToggle = Play.Part<Toggle>(root);
        panel.ObstaclesToggle = Play.Part<Toggle>(root);
        panel.button2D3DTrackBox = Play.Part<Button>(root);
        panel.button3D3DObstacles = Play.Part<Button>(root);
        panel.gridBackOBJ = new GameObject("back");
        panel.grid_1 = new GameObject("grid_1");
        panel.grid_2 = new GameObject("grid_2");
        root.SetActive(true);
        Engine.Frame(1 / 30f);
        // threadWorkGrid is private, so it is reached by reflection. It is read again at each
        // check, so a thread started by a later switch-on is the one tested.
        FieldInfo thread = typeof(GridManagerTwo).GetField("threadWorkGrid", BindingFlags.Instance | BindingFlags.NonPublic);
        ManageData data = ManageData.instance;
        try
        {
            panel.trockBoxToggle.isOn = true;
            Assert.True(((Thread)thread.GetValue(grid)).IsAlive);
            // A frame with a box in the second group, then one without box arrays: the worker goes on.
            var frame = new DataFrame { tboxlength = new int[15], AlltrackingBoxes = new TrackBoxs[15] };
            frame.AlltrackingBoxes[1].trackingBoxes = new[] { new TrackingBox { CenterX = 10, Length = 4, Width = 2, Height = 1 } };
            frame.tboxlength[1] = 1;
            data.Is_Display_SingleFramePoint = true;
            data._responseFramesData = new ResponseFramesData { dataFrame = frame };
            // The single box is expected to yield exactly one list in _occupancyGridV3.
            Assert.True(Play.Until(() => data._occupancyGridV3.Count == 1));
            data._responseFramesData = new ResponseFramesData();
            // Gives the worker time to meet the frame without box arrays before it is checked for
            // being alive.
            Thread.Sleep(200);
            Assert.True(((Thread)thread.GetValue(grid)).IsAlive);
            panel.trockBoxToggle.isOn = false;
            // Join(2000) is true only if the thread ended within two seconds, so switching off
            // must end the worker.
            Assert.True(((Thread)thread.GetValue(grid)).Join(2000));
            // Switched on again and then destroyed: the thread read after destruction must also
            // end.
            panel.trockBoxToggle.isOn = true;
            Object.DestroyImmediate(root);
            Assert.True(((Thread)thread.GetValue(grid)).Join(2000), "worker ends with its component");
        }
        finally
        {
            // Restores the shared singleton. Any worker still running after a failed assertion is
            // aborted, and the null check covers a thread never started.
            data.Is_Display_SingleFramePoint = false;
            data._occupancyGridV3 = new List<List<Vector3Int>>();
            ((Thread)thread.GetValue(grid))?.Abort();
            Object.DestroyImmediate(root);
            Object.DestroyImmediate(panel.gridBackOBJ);
            Object.DestroyImmediate(panel.grid_1);
            Object.DestroyImmediate(panel.grid_2);
        }
    }

    [Fact]
    public void ObstacleGrid_HoldsEveryCellOfItsInput()
    {
        var root = new GameObject("obstacles");
        root.SetActive(false);
        SingletonManager manager = root.AddComponent<SingletonManager>();
        var grid = root.AddComponent<ObstacleOccupancyGrid>();
        grid.instanceMaterial = new Material(Shader.Find("Standard"));
        ManageData data = ManageData.instance;
        // One group of two cells, (2,3) and (4,5).
        data._occupancyObstacleV3 = new List<List<Vector2Int>> { new List<Vector2Int> { new Vector2Int(2, 3), new Vector2Int(4, 5) } };
        data.Is_Display_SingleFramePoint = true;
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);
            manager.InvokeMethod("StartObstaclesOccupancyGrid");
            // A drawnFrame above zero shows the material was drawn at least once.
            Assert.True(Play.Until(() => grid.instanceMaterial.drawnFrame > 0));
            Thread.Sleep(100);
            // The condition never holds, so this only lets the 0.2 time pass, giving the worker's
            // output a chance to reach the buffer.
            Play.Until(() => false, 0.2f);
            var positions = new Vector4[100];
            grid.instanceMaterial.GetBuffer("positionBuffer").GetData(positions);
            // Each input cell is expected to fill six non-zero entries, so two cells give 12.
            Assert.Equal(2 * 6, System.Array.FindAll(positions, p => p != Vector4.zero).Length);

            // All obstacles gone: every cell is hidden.
            data._occupancyObstacleV3 = new List<List<Vector2Int>>();
            Thread.Sleep(100);
            Play.Until(() => false, 0.2f);
            grid.instanceMaterial.GetBuffer("positionBuffer").GetData(positions);
            Assert.DoesNotContain(positions, p => p != Vector4.zero);
            Object.DestroyImmediate(root);
            // WorkerthreadC is public here, so no reflection is needed.
            Assert.True(grid.WorkerthreadC.Join(2000), "worker ends with its component");
        }
        finally
        {
            // Runs even when an assertion fails, so the test does not leave the worker behind.
            grid.CloseThread_Accu();
            data._occupancyObstacleV3 = new List<List<Vector2Int>>();
            data.Is_Display_SingleFramePoint = false;
            Object.DestroyImmediate(root);
        }
    }

    // The instanced clouds: Unity draws an indirect draw for one frame, so each is issued on every frame, also at
    // 60 frames a second, and again after its object was switched off and on and its switch turned on again.
    [Fact]
    public void InstancedClouds_AreDrawnOnEveryFrame_AlsoAfterTheirObjectIsSwitchedOffAndOn()
    {
        var root = new GameObject("clouds");
        root.SetActive(false);
        SingletonManager manager = root.AddComponent<SingletonManager>();
        var materials = new List<Material>();
        // Seven component types, each given its own Standard material through its public
        // instanceMaterial field, collected in the same order.
        foreach (var type in new[] { typeof(GridMap), typeof(CreatGridMap), typeof(InstancedAccuPoint), typeof(InstanceGhostPointCloud), typeof(ObstacleOccupancyGrid), typeof(AccumulationMap), typeof(LidarSimulatorPoint) })
        {
            var part = new GameObject(type.Name).AddComponent(type);
            part.transform.SetParent(root.transform);
            var material = new Material(Shader.Find("Standard"));
            type.GetField("instanceMaterial").SetValue(part, material);
            materials.Add(material);
        }
        // Five start methods called by name on the manager; AccumulationMap and
        // LidarSimulatorPoint have no entry here.
        string[] starts = { "StartOccupancyGridPoint", "StartOccupancyGridTrackBox", "StartAccuPoint", "StartGhostPoint", "StartObstaclesOccupancyGrid" };
        ManageData.instance.Is_Display_SingleFramePoint = true;
        ManageData.instance.Is_Display_AccumuationPoint = true;
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);
            System.Array.ForEach(starts, manager.InvokeMethod);
            // Every one of the seven materials must be drawn in the current frame.
            Assert.True(Play.Until(() => materials.TrueForAll(m => m.drawnFrame == Time.frameCount)));
            // Four frames at 1/60 second each; the draw must repeat in each, not only in the frame
            // it was issued.
            for (int i = 0; i < 4; i++)
            {
                Engine.Frame(1 / 60f);
                Assert.All(materials, m => Assert.Equal(Time.frameCount, m.drawnFrame));
            }
            // Off and on, then the switches are turned on again and two frames pass.
            root.SetActive(false);
            root.SetActive(true);
            System.Array.ForEach(starts, manager.InvokeMethod);
            Engine.Frame(1 / 60f);
            Engine.Frame(1 / 60f);
            // GetRange(0, 5) takes the first five materials, from GridMap through
            // ObstacleOccupancyGrid, in the order of the type list.
            Assert.All(materials.GetRange(0, 5), m => Assert.Equal(Time.frameCount, m.drawnFrame));

            // Destroyed while the viewer runs, each ends its worker.
            var parts = root.GetComponentsInChildren<MonoBehaviour>().Where(part => part.GetType().GetField("WorkerthreadC") != null).ToArray();
            Object.DestroyImmediate(root);
            // The type name is the failure message, so a worker that does not end is named.
            Assert.All(parts, part => Assert.True(((Thread)part.GetType().GetField("WorkerthreadC").GetValue(part)).Join(2000), part.GetType().Name));
        }
        finally
        {
            ManageData.instance.Is_Display_SingleFramePoint = false;
            ManageData.instance.Is_Display_AccumuationPoint = false;
            Engine.Quit();
        }
    }

    readonly List<object> topics = new List<object>();
    /// <summary>
    /// Records each topic passed through the manager, in order, for the assertion below.
    /// </summary>
    void subscriberActionEvent(object topic) { topics.Add(topic); }

    [Fact]
    public void EditDataCollection_UnsubscribesTheTopicItSubscribed()
    {
        var root = new GameObject("editdata");
        var manager = root.AddComponent<SingletonManager>();
        // Attached while the root is still active. The panel is then added to an inactive root, so
        // only the two direct calls below publish topics.
        manager.AttachMethod<object>(subscriberActionEvent);
        root.SetActive(false);
        var panel = root.AddComponent<SetingEditDataCollectionProperty>();

        panel.UpdateDataUI();
        panel.CloseDataUIAndUnsubTopic();
        // Exactly a subscribe followed by an unsubscribe of the same collection topic, nothing
        // more.
        Assert.Equal(new object[] { SubscriberTopicType.sub_S2C_AllEdit_Data_Collection, SubscriberTopicType.unsub_S2C_AllEdit_Data_Collection }, topics);
        Object.DestroyImmediate(root);
    }

    // Shown, the panel follows the collections as they come: fewer collections, and fewer bars, stay so when the
    // bars are hidden and shown again.
    [Fact]
    public void EditDataCollection_WhileShown_FollowsTheCollections_AndShowsOnlyTheCurrentBars()
    {
        Play.BuildScene();
        try
        {
            Engine.Frame(1 / 30f);
            var panel = Object.FindObjectOfType<SetingEditDataCollectionProperty>();
            panel.UpdateDataUI();
            // Seven frames of 0.1 second, about 0.7 second for the panel to follow the data.
            for (int i = 0; i < 7; i++) Engine.Frame(0.1f);
            Transform bars = panel.dataCollections[0].transform;
            // The first collection starts with five bars shown.
            Assert.Equal(5, bars.Cast<Transform>().Count(b => b.gameObject.activeSelf));

            AllEdit_Data_Collection all = ManageData.instance._allEdit_Data_Collection;
            // Count lowered to 1 and the first collection's len to 2, then the value is assigned
            // back to the shared instance.
            all.count = 1;
            all.data_Collections[0].len = 2;
            ManageData.instance._allEdit_Data_Collection = all;
            for (int i = 0; i < 7; i++) Engine.Frame(0.1f);
            // With count 1 the second collection is hidden.
            Assert.False(panel.dataCollections[1].activeSelf);
            Assert.Equal(2, bars.Cast<Transform>().Count(b => b.gameObject.activeSelf));

            Button showHide = bars.GetComponent<EditDataTypeProperty>().button_sh;
            // Hidden and shown again; only the two current bars may return.
            showHide.onClick.Invoke();
            showHide.onClick.Invoke();
            Assert.Equal(2, bars.Cast<Transform>().Count(b => b.gameObject.activeSelf));

            // After unsubscribing, a len of 3 must not reach the panel, so two bars stay shown.
            panel.CloseDataUIAndUnsubTopic();
            all.data_Collections[0].len = 3;
            ManageData.instance._allEdit_Data_Collection = all;
            for (int i = 0; i < 7; i++) Engine.Frame(0.1f);
            Assert.Equal(2, bars.Cast<Transform>().Count(b => b.gameObject.activeSelf));
        }
        finally
        {
            // Resets the shared collection for later tests.
            ManageData.instance._allEdit_Data_Collection = new AllEdit_Data_Collection();
            Engine.Quit();
        }
    }
}
