/*
 * Sets a default clip URL on this object's VideoPlayer, logs the clip's properties and registers
 * OnPlayVideo with SingletonManager. When OnPlayVideo runs, it points the player at the .avi path
 * chosen through openFileByWin.
 */
using BaiduAVP.Common;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PlayerVideo : MonoBehaviour
{
    public OpenFileByWin32 openFileByWin;

    VideoPlayer VP;//用于给视频对象绑定播放组件
    public Text frames;

    void Awake()
    {
        // Awake runs before Start, so VP is set before Start uses it.
        VP = GetComponent<VideoPlayer>();  //获取视频帧组件
    }
    private void Start()
    {
        VP.url = "file://D:/0320Test/20230315105925_RoadTest_01_02/Front_Camera_Video_Data_0.avi";
        Debug.Log("frameRate:" + VP.frameRate);
        Debug.Log("frameCount:" + VP.frameCount);
        Debug.Log("width:" + VP.width + "height:" + VP.height);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OnPlayVideo);
    }
    private void OnPlayVideo()
    {
        string tempurl = openFileByWin.FilePath;

        // EndsWith is case-sensitive here, so a path ending in ".AVI" is ignored.
        if (tempurl.EndsWith(".avi"))
        {
            string newpath = tempurl.Replace("\\", "/");

            Debug.Log("转换后的：" + newpath);

            Debug.Log(new FileInfo(newpath).FullName);


            // Only the URL changes here; this method starts no playback itself.
            VP.url = "file://" + newpath;

            Debug.Log("**:" + VP.url);

            Debug.Log("播放视频");
        }
    }
}
