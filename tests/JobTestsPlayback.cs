// Tests of the jobs: accumulated point clouds (9), playback (11), fill-back (12), online recording with labels and
// fault codes (13). Each builds the few parts its job joins and captures what SendDataMethod sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataSpace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the playback-side panels and renderers through engine frames and checks two things: the
/// point buffers they fill, and the messages they send. Each test puts its input frames, file lists
/// and server answers on the shared ManageData.instance. It then builds its parts and clicks or
/// sets their controls. The resulting requests go through SendDataMethod into the `sent` capture
/// and are parsed back with Sent&lt;T&gt;. A finally block restores ManageData.instance and ends
/// the engine run, so no test leaves state for the next.
/// </summary>
public class JobTestsPlayback
{
    /// <summary>
    /// Topic and payload of every send, in call order; assertions that take [0] or Single() rely on
    /// that order, and Job12 clears the list so that only later sends count.
    /// </summary>
    readonly List<(string Topic, byte[] Data)> sent = new List<(string, byte[])>();

    // Stands where zmqserver's command socket would: what SendDataMethod sends.
    void ZMQSendMoreData(string topic, byte[] data)
    {
        // Appends without copying the payload, so a Sent<T> call reads the bytes exactly as the
        // sender passed them.
        sent.Add((topic, data));
    }

    List<T> Sent<T>(string topic) where T : struct
    {
        // Keeps only the sends on this topic, in their order, and parses each payload into a new T
        // with DataParser.TransferDataRead; the list is empty if nothing was sent on that topic.
        return sent.FindAll(s => s.Topic == topic).ConvertAll(s => DataParser.TransferDataRead(new T(), s.Data));
    }

    // The managers the jobs call through: SingletonManager, SendDataMethod, and the capture of what it sends.
    SingletonManager Managers()
    {
        var managers = new GameObject("Managers");
        SingletonManager manager = managers.AddComponent<SingletonManager>();
        managers.AddComponent<SendDataMethod>();
        // Registers the capture as the manager's string-and-bytes method, so the sends the jobs
        // make arrive in `sent` rather than on a socket.
        manager.AttachMethod<string, byte[]>(ZMQSendMoreData);
        return manager;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each call advances the engine by one fixed 1/30 s step; Job9 uses ten of them to
            // show that the ghost material's drawn-frame count stays still.
            Engine.Frame(1 / 30f);
        }
    }

    static Vector4 Slot(Material material, string buffer, int index)
    {
        // Sized index + 1, so GetData copies only the buffer's first index + 1 elements and the
        // last of them is the one returned.
        var data = new Vector4[index + 1];
        material.GetBuffer(buffer).GetData(data);
        return data[index];
    }

    [Fact]
    public void Job9_AccumulatedClouds_DrawTheServersAccumulatedFrame_AndPileUpSuccessiveFrames()
    {
        var root = new GameObject("World");
        // An inactive root keeps the added parts from starting, by Unity's activation rules, until
        // SetActive(true), which comes after their materials, gradients and input data are set.
        root.SetActive(false);
        SingletonManager manager = root.AddComponent<SingletonManager>();
        var accu = Play.Part<InstancedAccuPoint>(root);
        var map = Play.Part<AccumulationMap>(root);
        accu.instanceMaterial = new Material(Shader.Find("Standard"));
        map.instanceMaterial = new Material(Shader.Find("Standard"));
        // The chained assignment gives all four coloring fields one and the same Gradient
        // instance.
        accu.coloring_D = accu.coloring_XYZ = map.coloring_D = map.coloring_XYZ = new Gradient();
        var ghost = Play.Part<InstanceGhostPointCloud>(root);
        ghost.instanceMaterial = new Material(Shader.Find("Standard"));
        // Six all-zero type colours; the point drawn by the ghost below has type 2.
        ghost.typeColorVector4s.AddRange(new Vector4[6]);
        var ghostPanel = Play.Place<SetMultiplePointClouldProperty>("GhostPanel");
        // A 40960-slot array whose first two points alone are filled, with accuPointCloudlength =
        // 2; the second point, at X = 5000, is expected to leave slot 1 empty.
        var points = new AccuPointCloud[40960];
        points[0] = new AccuPointCloud { X = 1, Y = 2, Z = 3, type = 2 };
        points[1] = new AccuPointCloud { X = 5000 };
        ManageData.instance._accuPointDataFrame = new AccuPointDataFrame { id = 1, accuPointCloudlength = 2, accuPointClouds = points };
        ManageData.instance.Is_Display_AccumuationPoint = true;
        ManageData.instance.Is_Display_SingleFramePoint = true;
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { id = 1, pointcloudlength = 1, pointClouds = new[] { new PointCloudV4 { X = 4, Y = 5, Z = 6 } } } };
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);
            // What the accumulated-point switch of the settings does.
            manager.InvokeMethod("StartAccuPoint");
            Assert.True(Play.Until(() => Slot(accu.instanceMaterial, "positionBuffer", 0) != Vector4.zero));
            // Positions are expected as (-X, Z, -Y) with the point size in w: the point (1, 2, 3)
            // gives (-1, 3, -2).
            Assert.Equal(new Vector4(-1, 3, -2, ManageData.instance.PointCloudSize), Slot(accu.instanceMaterial, "positionBuffer", 0));
            Assert.Equal(new Vector4(1, 0, 234 / 255f, 1), Slot(accu.instanceMaterial, "colorBuffer", 0));
            // Slot 1 stays zero although accuPointCloudlength counts two points, so the point at X
            // = 5000 is not drawn.
            Assert.Equal(Vector4.zero, Slot(accu.instanceMaterial, "positionBuffer", 1));

            // AccumulationMap keeps each following frame's points after the earlier ones.
            Assert.True(Play.Until(() => Slot(map.instanceMaterial, "positionBuffer", 1) != Vector4.zero));
            // A new frame id makes the map append: the point (7, 8, 9) of frame 2 lands in slot 2,
            // after frame 1's point in slot 1.
            ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { id = 2, pointcloudlength = 1, pointClouds = new[] { new PointCloudV4 { X = 7, Y = 8, Z = 9 } } } };
            Assert.True(Play.Until(() => Slot(map.instanceMaterial, "positionBuffer", 2) != Vector4.zero));
            // Frame 1's (4, 5, 6) becomes (-4, 6, -5) by the same (-X, Z, -Y) rule and is still
            // present after frame 2 arrives.
            Assert.Equal(new Vector4(-4, 6, -5, ManageData.instance.PointCloudSize), Slot(map.instanceMaterial, "positionBuffer", 1));
            Assert.Equal(new Vector4(-7, 9, -8, ManageData.instance.PointCloudSize), Slot(map.instanceMaterial, "positionBuffer", 2));

            // The ghost panel: with type 2 on, its enable toggle draws the type-2 points; off, the drawing stops.
            ghostPanel.toggle_index_2.isOn = true;
            ghostPanel.toggleEnable.isOn = true;
            // Waits both for the buffer data and for a draw call, since filling the buffer alone
            // does not show that the ghost draws.
            Assert.True(Play.Until(() => Slot(ghost.instanceMaterial, "positionBuffer", 0) != Vector4.zero && ghost.instanceMaterial.drawnFrame > 0));
            Assert.Equal(new Vector4(-1, 3, -2, ManageData.instance.PointCloudSize), Slot(ghost.instanceMaterial, "positionBuffer", 0));
            // Only the type-2 point is drawn; the second point has the default type 0, so slot 1
            // stays empty.
            Assert.Equal(Vector4.zero, Slot(ghost.instanceMaterial, "positionBuffer", 1));
            ghostPanel.toggleEnable.isOn = false;
            // The count is taken after the toggle is switched off; ten further frames must not
            // raise it.
            int drawn = ghost.instanceMaterial.drawnFrame;
            Frames(10);
            Assert.Equal(drawn, ghost.instanceMaterial.drawnFrame);
        }
        finally
        {
            // ManageData.instance outlives the test, so the display flags and the frames set above
            // are put back to their defaults here, even after a failed assertion.
            ManageData.instance.Is_Display_AccumuationPoint = false;
            ManageData.instance.Is_Display_SingleFramePoint = false;
            ManageData.instance._accuPointDataFrame = new AccuPointDataFrame();
            ManageData.instance._responseFramesData = new ResponseFramesData();
            ManageData.instance._Is_ShowghostPointCloud_2 = 100;
            Engine.Quit();
        }
    }

    [Fact]
    public void Job9_AccumulationMap_OverwritesTheOldestWhenFull()
    {
        var root = new GameObject("World");
        root.SetActive(false);
        var map = Play.Part<AccumulationMap>(root);
        map.instanceMaterial = new Material(Shader.Find("Standard"));
        map.coloring_D = map.coloring_XYZ = new Gradient();
        // Four slots make the wrap-around show within three two-point frames.
        map.instanceCount = 4;
        ManageData.instance.Is_Display_SingleFramePoint = true;
        // Expected slot value for point i of frame id: the point (X = id, Y = i, Z = 0) maps to
        // (-id, 0, -i, size).
        Func<int, int, Vector4> slot = (id, i) => new Vector4(-id, 0, -i, ManageData.instance.PointCloudSize);
        // Frame id gets `length` points with X = id and Y = 1..length, so every slot value shows
        // which frame and which point wrote it.
        Action<int, int> frame = (id, length) => ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame
            { id = id, pointcloudlength = length, pointClouds = Enumerable.Range(1, length).Select(i => new PointCloudV4 { X = id, Y = i }).ToArray() } };
        frame(1, 2);
        root.SetActive(true);
        try
        {
            Engine.Frame(1 / 30f);
            // Writing starts at slot 1: frame 1 fills slots 1 and 2.
            Assert.True(Play.Until(() => Slot(map.instanceMaterial, "positionBuffer", 2) == slot(1, 2)));
            frame(2, 2);
            // Frame 2 continues at slot 3 and wraps round: its point 1 goes to slot 3 and its
            // point 2 to slot 0.
            Assert.True(Play.Until(() => Slot(map.instanceMaterial, "positionBuffer", 0) == slot(2, 2)));
            Assert.Equal(slot(2, 1), Slot(map.instanceMaterial, "positionBuffer", 3));
            frame(3, 2);
            // Frame 3 continues at slot 1 and overwrites frame 1, the oldest: point 1 goes to slot
            // 1 and point 2 to slot 2.
            Assert.True(Play.Until(() => Slot(map.instanceMaterial, "positionBuffer", 2) == slot(3, 2)));
            Assert.Equal(slot(3, 1), Slot(map.instanceMaterial, "positionBuffer", 1));
        }
        finally
        {
            ManageData.instance.Is_Display_SingleFramePoint = false;
            ManageData.instance._responseFramesData = new ResponseFramesData();
            Engine.Quit();
        }
    }

    static SingleFileInfo Bin(string name, int id, int first, int last)
    {
        // The file name is a fixed 50-char buffer whose real length is kept in fileNameLen; a name
        // longer than 50 chars makes CopyTo throw ArgumentOutOfRangeException.
        var fileName = new char[50];
        name.CopyTo(0, fileName, 0, name.Length);
        return new SingleFileInfo { fileNameLen = name.Length, fileName = fileName, fileId = id, fileBeginCamFrameId = first, fileEndCamFrameId = last };
    }

    [Fact]
    public void Job11_Playback_PlayPauseStepSlideRateClipAndNextBin_SendTheirRequests()
    {
        // Removes any saved "BackDataStatus" both before and after the test, so no value left by
        // another run is present when the playback panel starts.
        PlayerPrefs.DeleteKey("BackDataStatus");
        // Current frame 57 within the frames 1 to 300; it is the start frame of every request
        // below except the slider's.
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { id = 57 } };
        ManageData.instance._frameCount = new FrameCount { frameStartIndex = 1, frameCount = 300 };
        ManageData.instance._StepValue = 0;
        ManageData.instance._SetpIndex = 1;
        var files = new SingleFileInfo[200];
        files[0] = Bin("a.bin", 0, 1, 100);
        files[1] = Bin("b.bin", 1, 101, 250);
        ManageData.instance._singleFileInfoArr = new SingleFileInfoArr { fileInfoSize = 2, fileInfo = files };
        Managers();
        BackData_2D back = Play.Place<BackData_2D>("BackData");
        SliderClipData_2D clip = Play.Place<SliderClipData_2D>("ClipData");
        SetingSingleBinProperty bins = Play.Place<SetingSingleBinProperty>("SingleBin");
        try
        {
            Frames(2);
            // Two frames give the panel its Update, which writes the current frame id into its
            // frames text.
            Assert.Equal("Video Frame：57", back.frames.text);

            back.button_play.onClick.Invoke();
            back.button_play.onClick.Invoke();
            back.button_F.onClick.Invoke();
            back.button_B.onClick.Invoke();
            back.sliderSelect.value = 120;
            back.OnPointerUp(back.sliderSelect);
            back.dropdownPlayRate.value = 3;
            // Trace: first play sends status 1, second play status 2, step forward status 3 with
            // step +1, step back status 3 with step -1; releasing the slider at 120 sends 120 as
            // start frame with status 3 and step 0.
            Assert.Equal(new[] { (57, 1, 0), (57, 2, 0), (57, 3, 1), (57, 3, -1), (120, 3, 0) },
                Sent<PlayBackStatus>("C2S_RequestPlayBackStatus").ConvertAll(s => (s.StartFrameID, s.BackStatus, s.StepValue)).ToArray());
            // Dropdown index 3 is expected to request the rate 2.
            Assert.Equal(2f, Sent<PlayRate>("C2S_PlayRate")[0].rate);

            clip.buttonClipData.onClick.Invoke();
            clip.sliderLeft.value = 20;
            clip.sliderRight.value = 100;
            clip.inputFieldFileName.text = "cut";
            clip.SaveClipData();
            PlayBackSectionData section = Sent<PlayBackSectionData>("C2S_PlayBackSectionData")[0];
            // Sliders at 20 and 100 with the name "cut" are expected to give start 20, end 201,
            // and the name read back through Filename_len.
            Assert.Equal((20, 201, "cut"), (section.StartTime, section.EndTime, new string(section.Filename, 0, section.Filename_len)));

            // The next bin after the first is b.bin, id 1; its first and last camera frame ids,
            // 101 and 250, become frameStartIndex and frameCount.
            bins.button_nextBin.onClick.Invoke();
            Assert.Equal(1, Sent<SingleFileInfo>("C2S_RequestSinglePathFiles")[0].fileId);
            Assert.Equal((101, 250), (ManageData.instance._frameCount.frameStartIndex, ManageData.instance._frameCount.frameCount));
            Assert.Equal("b.bin", bins.text_CurrentCotent.text);
        }
        finally
        {
            ManageData.instance._responseFramesData = new ResponseFramesData();
            ManageData.instance._frameCount = new FrameCount();
            ManageData.instance._singleFileInfoArr = new SingleFileInfoArr();
            PlayerPrefs.DeleteKey("BackDataStatus");
            Engine.Quit();
        }
    }

    [Fact]
    public void Job11_ClipEnd_LockedAtAFrameOrTyped_IsThatFrame()
    {
        ManageData.instance._responseFramesData = new ResponseFramesData { dataFrame = new DataFrame { id = 4 } };
        ManageData.instance._frameCount = new FrameCount { frameStartIndex = 1, frameCount = 300 };
        Managers();
        SliderClipData_2D clip = Play.Place<SliderClipData_2D>("ClipData");
        try
        {
            Frames(1);
            clip.buttonClipData.onClick.Invoke();
            // Locks the clip end at the current frame, 4, so the saved section runs from frame 1
            // to frame 4.
            clip.endindexButton.onClick.Invoke();
            clip.SaveClipData();
            Assert.Equal((1, 4), (Sent<PlayBackSectionData>("C2S_PlayBackSectionData")[0].StartTime, Sent<PlayBackSectionData>("C2S_PlayBackSectionData")[0].EndTime));
            clip.SetRightNextFrame();
            clip.inputFieldEnd.text = "3";
            clip.SubmitinputFieldEnd();
            // SetRightNextFrame requests frame 4, and the typed end "3" then requests frame 3.
            Assert.Equal(new[] { 4, 3 }, Sent<PlayBackStatus>("C2S_RequestPlayBackStatus").ConvertAll(s => s.StartFrameID).ToArray());
        }
        finally
        {
            ManageData.instance._responseFramesData = new ResponseFramesData();
            ManageData.instance._frameCount = new FrameCount();
            Engine.Quit();
        }
    }

    [Fact]
    public void Job11_PreviousBin_FromTheFirst_IsTheLast()
    {
        var files = new SingleFileInfo[200];
        files[0] = Bin("a.bin", 0, 1, 100);
        files[1] = Bin("b.bin", 1, 101, 250);
        files[2] = Bin("c.bin", 2, 251, 300);
        ManageData.instance._singleFileInfoArr = new SingleFileInfoArr { fileInfoSize = 3, fileInfo = files };
        Managers();
        SetingSingleBinProperty bins = Play.Place<SetingSingleBinProperty>("SingleBin");
        try
        {
            Frames(1);
            // Stepping back from the first bin wraps to the last one listed, c.bin with id 2.
            bins.button_lastBin.onClick.Invoke();
            Assert.Equal(2, Sent<SingleFileInfo>("C2S_RequestSinglePathFiles")[0].fileId);
            Assert.Equal("c.bin", bins.text_CurrentCotent.text);
        }
        finally
        {
            ManageData.instance._singleFileInfoArr = new SingleFileInfoArr();
            ManageData.instance._frameCount = new FrameCount();
            Engine.Quit();
        }
    }

    // Feature_TrackIngBoxID, whose refreshes ("OpenTrackingBox") drive the recording and fill-back panels.
    static void AddTrackingBoxes(SingletonManager manager)
    {
        var boxes = Play.Part<Feature_TrackIngBoxID>(manager.gameObject);
        boxes.TrackingBoxParentObj = new GameObject("Boxes");
        boxes.TrackingBoxPrefab = new GameObject("TrackingBox");
        // The template is kept inactive, so it takes no part in the frames itself.
        boxes.TrackingBoxPrefab.SetActive(false);
    }

    [Fact]
    public void Job12_FillBack_SendsTheTypedRange_ShowsTheServersAnswer_AndABinEntryAsksForItsFile()
    {
        var files = new SingleFileInfo[200];
        files[0] = Bin("a.bin", 0, 1, 100);
        files[1] = Bin("b.bin", 1, 101, 250);
        ManageData.instance._singleFileInfoArr = new SingleFileInfoArr { fileInfoSize = 2, fileInfo = files };
        SingletonManager manager = Managers();
        AddTrackingBoxes(manager);
        RechargeData_2D recharge = Play.Place<RechargeData_2D>("RechargeData");
        SingleBinBackData list = Play.Place<SingleBinBackData>("SingleBinBackData");
        list.bindataPrefabObj = Play.Place<BinDataInfoProperty>("BinDataInfo").gameObject;
        list.bindataPrefabObj.SetActive(false);
        try
        {
            Frames(1);
            recharge.inputField_startVideo.text = "100";
            recharge.inputField_endVideo.text = "400";
            recharge.inputField_startRader.text = "7";
            recharge.inputField_endRader.text = "90";
            // Start sends the four typed values as a FillBackStartCommand; Recorder sends recorder
            // id 1; Stop sends a status request with mode 5.
            recharge.button_Start.onClick.Invoke();
            recharge.button_Recorder.onClick.Invoke();
            recharge.button_Stop.onClick.Invoke();
            FillBackStartCommand command = Sent<FillBackStartCommand>("C2S_FillBackStartCommand")[0];
            Assert.Equal((100, 400, 7, 90), (command.frameStart, command.frameEnd, command.radarIdStart, command.radarIdEnd));
            Assert.Equal(1, Sent<Recorder>("C2S_RequestRecorderStatus")[0].recorderID);
            Assert.Equal(5, Sent<SysStatus>("C2S_RequestStatus")[0].mode);

            // The server's answer is shown at each tracking-box round.
            ManageData.instance._fillBackResponsePathFiles = new FillBackResponsePathFiles { fileState = 0, frameStart = 120, frameEnd = 380, radarIdStart = 8, radarIdEnd = 88 };
            manager.InvokeMethod("OpenTrackingBox");
            Assert.True(Play.Until(() => recharge.text_startVideo.text == "视频起始帧：120"));
            Assert.Equal("雷达结束帧：88", recharge.text_endRader.text);
            // fileState 2 is expected to show an error text and hide uiParentObj, instead of
            // showing the answer's frames.
            ManageData.instance._fillBackResponsePathFiles = new FillBackResponsePathFiles { fileState = 2 };
            Assert.True(Play.Until(() => recharge.textError.text == "点云bin不存在"));
            Assert.False(recharge.uiParentObj.activeSelf);

            list.UpdateBackSingleBinData();
            Frames(1);
            // The entries are built from the inactive BinDataInfo template, one per listed bin;
            // child 1 belongs to b.bin.
            var second = list.bincontentParent.GetChild(1).GetComponent<BinDataInfoProperty>();
            Assert.Equal("b.bin", second.text_BinFileName.text);
            // Cleared so that Single() sees only the request made by this entry's button.
            sent.Clear();
            second.button_Enter.onClick.Invoke();
            Assert.Equal(1, Sent<SingleFileInfo>("C2S_RequestSinglePathFiles").Single().fileId);
        }
        finally
        {
            ManageData.instance._singleFileInfoArr = new SingleFileInfoArr();
            ManageData.instance._fillBackResponsePathFiles = new FillBackResponsePathFiles();
            Engine.Quit();
        }
    }

    [Fact]
    public void Job13_OnlineRecording_ShowsStatusAndFaults_ThenSendsTheChosenLabels_AndEndsTheRecording()
    {
        // Points Application.streamingAssetsPath at the StreamingAssets folder beside the test
        // binaries, so code that reads from it finds files there.
        Application.SetStreamingAssetsPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"));
        ManageData.instance._allradarActionerror.Clear();
        ManageData.instance.SetingLabel.Clear();
        ManageData.instance._LanguagesID = 1;
        SingletonManager manager = Managers();
        AddTrackingBoxes(manager);
        OnlineData_2D online = Play.Place<OnlineData_2D>("OnlineData");
        BackDataRadarActionerror faults = Play.Place<BackDataRadarActionerror>("RadarActionerror");
        // Twenty fault rows, each with its own Text, matching the twenty codes of `err`.
        for (int i = 0; i < 20; i++)
        {
            faults.AllErrorObjs.Add(Play.Part<BackDataRadarActionerrorpProperty>(faults.gameObject));
            faults.AllErrorObjs[i].text = Play.Part<Text>(faults.AllErrorObjs[i].gameObject);
        }
        Feature_LabelSeting labels = Play.Place<Feature_LabelSeting>("LabelSeting");
        labels.canvas.gameObject.SetActive(false);
        labels.scrollRect.content = (RectTransform)Play.Part<Image>(labels.scrollRect.gameObject).transform;
        // Twelve label groups with hierarchy keys "1" to "12", each holding ten toggles.
        for (int i = 0; i < 12; i++)
        {
            var group = Play.Part<LabelProperty>(labels.gameObject);
            group.hierarchyKey = (i + 1).ToString();
            for (int j = 0; j < 10; j++)
            {
                group.AllSelectLabel.Add(Play.Part<Toggle>(group.gameObject));
            }
            labels.All_LabelToggleBase.Add(group.gameObject);
        }
        try
        {
            Frames(1);
            online.button_Recorder.onClick.Invoke();
            // The server's recorder status and the radar's active fault codes, shown at each tracking-box round.
            ManageData.instance._recorder = new Recorder { recorderID = Recorder.Recording };
            var err = new ushort[20];
            err[0] = 2;
            // Codes are expected as text: 2 as "internal fault", 0x1A as the hex "1A"; the zero
            // codes that follow add nothing but the trailing separator.
            err[1] = 0x1A;
            ManageData.instance._radarSystemData = new RadarSystemData { active_error = new obvafen_radar_active_error_t { err = err } };
            manager.InvokeMethod("OpenTrackingBox");
            Assert.True(Play.Until(() => online.errottext.text == "internal fault , 1A , "));
            Assert.Equal("recording。。。", online.textStatus.text);
            manager.InvokeMethod("ShowRadarActionerror");
            // The rows take the same codes in order, and the third row, which has no code, stays
            // empty.
            Assert.Equal(new[] { "internal fault", "1A", "" }, faults.AllErrorObjs.GetRange(0, 3).ConvertAll(e => e.text.text).ToArray());

            // The second recorder click, made while recording, opens the label canvas.
            online.button_Recorder.onClick.Invoke();
            Assert.True(labels.canvas.gameObject.activeSelf);
            labels.inputField_name.text = "Li";
            labels.inputField_remark.text = "rain";
            labels.All_LabelToggleBase[4].GetComponent<LabelProperty>().AllSelectLabel[0].isOn = true;
            labels.All_LabelToggleBase[7].GetComponent<LabelProperty>().AllSelectLabel[2].isOn = true;
            labels.All_LabelToggleBase[10].GetComponent<LabelProperty>().AllSelectLabel[1].isOn = true;
            labels.requestLabel();
            labels.CloseLabelCanvas();
            LabelConfig label = Sent<LabelConfig>("C2S_RequestLabel")[0];
            Assert.Equal("Li", new string(label.name, 0, label.name_len));
            // Each chosen toggle is written as its group's key, a dash and its toggle index plus
            // one: group 4's toggle 0 gives "5-1", group 7's toggle 2 gives "8-3" and group 10's
            // toggle 1 gives "11-2".
            Assert.Equal("[\"5-1\",\"8-3\",\"11-2\"]", new string(label.labeldata, 0, label.labeldata_len));
            // The two recorder clicks, together with the label dialog, are expected to send
            // recorder ids 1 and then 3 in all.
            Assert.Equal(new[] { 1, 3 }, Sent<Recorder>("C2S_RequestRecorderStatus").ConvertAll(r => r.recorderID).ToArray());
            Assert.False(labels.canvas.gameObject.activeSelf);
        }
        finally
        {
            ManageData.instance._recorder = new Recorder();
            ManageData.instance._radarSystemData = new RadarSystemData();
            ManageData.instance.SetingLabel.Clear();
            ManageData.instance._locationRecordingClose = false;
            Engine.Quit();
        }

        // The label dialog as the player's scene lays it out: folding title 0 hides its own group (4) alone.
        Play.BuildScene();
        try
        {
            Engine.Frame(1 / 30f);
            // Fetched from the built scene again, since the first part's label dialog ended with
            // its engine run.
            labels = UnityEngine.Object.FindObjectOfType<Feature_LabelSeting>();
            labels.OpenLabelCanvas();
            labels.All_TitleObjs[0].GetComponent<LabelTitleProperty>().button_Title.onClick.Invoke();
            Assert.False(labels.All_LabelToggleBase[4].activeSelf);
            Assert.True(labels.All_LabelToggleBase[0].activeSelf);
        }
        finally
        {
            ManageData.instance._locationLabelPageOpen = false;
            Engine.Quit();
        }
    }
}
