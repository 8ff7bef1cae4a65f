// Test of opening a recording: CommonFeature.Rechargemode invokes "OpenFile", OpenFileByWin32 runs the Win32 open
// dialog (its stand-in stubs/Native/Comdlg32.c answers with RADARVIEWER_OPEN_FILE) and hands the file to
// BackData_2D.OnLoadFileData, which asks the server for playback and for the recording's folder, and to
// PlayerVideo.OnPlayVideo, which plays a chosen video.
using System;
using System.Collections.Generic;
using System.IO;
using BaiduAVP.Common;
using DataSpace;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class OpenRecordingTests
{
    /// <summary>
    /// These fields are filled by ZMQSendMoreData. xUnit builds a new instance per test, so each
    /// test starts with no topics and requestedStatus at -1.
    /// </summary>
    readonly List<string> topics = new List<string>();
    int requestedStatus = -1;
    string requestedFolder;

    // Stands where zmqserver's command socket would: what SendDataMethod sends.
    void ZMQSendMoreData(string topic, byte[] data)
    {
        // Topics are kept in send order, which the first test compares exactly.
        topics.Add(topic);
        if (topic == "C2S_RequestStatus")
        {
            // The bytes are read back into a SysStatus, and only its mode is kept.
            requestedStatus = DataParser.TransferDataRead(new SysStatus(), data).mode;
        }
        if (topic == "C2S_RequestPathFiles")
        {
            RequestPathFiles request = DataParser.TransferDataRead(new RequestPathFiles(), data);
            // The path array is cut to pathLen characters.
            requestedFolder = new string(request.path, 0, request.pathLen);
        }
    }

    VideoPlayer video;

    void OpenRecording(string answer, out OpenFileByWin32 open)
    {
        // The kept status is put back in finally, so mode 3 holds only while the recording is
        // opened.
        SysStatus kept = ManageData.instance._locationSysStatus;
        SysStatus playback = kept;
        playback.mode = 3;
        ManageData.instance._locationSysStatus = playback;
        Environment.SetEnvironmentVariable("RADARVIEWER_OPEN_FILE", answer);
        try
        {
            var managers = new GameObject("Managers");
            SingletonManager manager = managers.AddComponent<SingletonManager>();
            managers.AddComponent<SendDataMethod>();
            open = managers.AddComponent<OpenFileByWin32>();
            // Registering this method is how the test sees every topic and payload that
            // SendDataMethod sends.
            manager.AttachMethod<string, byte[]>(ZMQSendMoreData);
            CommonFeature common = Play.Place<CommonFeature>("MainUI");
            var player = new GameObject("Video");
            // PlayerVideo is added while the object is inactive, so openFileByWin is set before
            // its Awake runs.
            player.SetActive(false);
            video = player.AddComponent<VideoPlayer>();
            player.AddComponent<PlayerVideo>().openFileByWin = open;
            player.SetActive(true);
            Play.Place<BackData_2D>("BackData");
            // One frame lets the placed components start before Rechargemode is called.
            Engine.Frame(1 / 30f);

            common.Rechargemode();
            // Forty frames, about 1.33 s of game time, give the dialog's answer time to reach the
            // loader, the requests and the video player.
            for (int i = 0; i < 40; i++)
            {
                Engine.Frame(1 / 30f);
            }
        }
        finally
        {
            // Clearing the variable keeps this answer from reaching any later dialog in the
            // process.
            Environment.SetEnvironmentVariable("RADARVIEWER_OPEN_FILE", null);
            ManageData.instance._locationSysStatus = kept;
            Engine.Quit();
        }
    }

    [Fact]
    public void Rechargemode_OpensTheChosenFile_AndRequestsPlaybackOfItsFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "radarviewer-recording-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The .bin file lies inside the new folder, and the folder, not the file, is what gets
        // requested.
        string file = Path.Combine(folder, "20230315105925_RoadTest_01_02.bin");
        File.WriteAllBytes(file, new byte[16]);
        try
        {
            OpenRecording(file, out OpenFileByWin32 open);

            Assert.Equal(file, open.FilePath);
            Assert.Equal(3, requestedStatus);
            Assert.Equal(folder, requestedFolder);
            // Exactly two requests are sent, status first and then the folder.
            Assert.Equal(new[] { "C2S_RequestStatus", "C2S_RequestPathFiles" }, topics.ToArray());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Rechargemode_WithAVideoChosen_PlaysIt()
    {
        string file = Path.Combine(Path.GetTempPath(), "radarviewer-" + Guid.NewGuid().ToString("N") + ".avi");
        File.WriteAllBytes(file, new byte[16]);
        try
        {
            OpenRecording(file, out OpenFileByWin32 open);

            Assert.Equal("file://" + file, video.url);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void Rechargemode_WhenTheDialogIsCancelled_RequestsNothing()
    {
        // An empty answer stands for a cancelled dialog: no path is kept and nothing is sent.
        OpenRecording("", out OpenFileByWin32 open);

        Assert.Null(open.FilePath);
        Assert.Empty(topics);
    }
}
