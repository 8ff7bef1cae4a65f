/*
 * Watches shared data for two fault conditions and shows a warning label once for each.
 * MonitorData runs on every update callback but checks only every fourth frame. Each alert is a
 * one-shot action built in Start and cleared after its first run, so later checks do nothing. In
 * playback mode, a switch registered with SingletonManager toggles both labels on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FeatureDataMonitor : MonoBehaviour
{
    //异常数据监控
    public Text text_NaNError_TrackingBox;
    public Text text_PointCloudV4;

    bool isSwitchTrackingBox;//检测框
    Action OnMonitorTrackingBox;
    Action OnPointCloudV4;//PointCloud_V4检测
    void Start()
    {
        Feature_UpdateCallBack.OnUpdateCallBack += MonitorData;
        OnMonitorTrackingBox = () =>
        {
            // In mode 1 it also asks the recorder to end recording through SingletonManager; mode
            // 3 only shows the label.
            if (Singleton<ManageData>.instance._sysStatus.mode == 1)//录制
            {
                text_NaNError_TrackingBox.gameObject.SetActive(true);
                text_NaNError_TrackingBox.text = $"Track Data NaN ErrorCount:{Singleton<ManageData>.instance._NaNErrorCount}\n" + $" 底层程序，已停止录制数据。及时反馈问题";
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestRecorder", DataSpace.Recorder.RecordingEnd);
            }
            if (Singleton<ManageData>.instance._sysStatus.mode == 3)//回放演示
            {
                text_NaNError_TrackingBox.gameObject.SetActive(true);
                text_NaNError_TrackingBox.text = $"Track Data NaN ErrorCount:{Singleton<ManageData>.instance._NaNErrorCount}\n" + $" 底层程序，已停止录制数据。及时反馈问题";
            }
        };

        OnPointCloudV4 = () =>
        {
            if (Singleton<ManageData>.instance._sysStatus.mode == 1)//录制
            {
                text_PointCloudV4.gameObject.SetActive(true);
                text_PointCloudV4.text = $"PointCloudV4点云 SNR_dB值异常，超出范围";
            }
        };

        //开启监控Debug消息 
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(SwitchMonitor_TrackingBoxNaN);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed component.
        Feature_UpdateCallBack.OnUpdateCallBack -= MonitorData;
    }

    private void MonitorData()
    {
        // Frames 4, 8, 12 and so on run the checks; the three frames in between are skipped.
        if (Time.frameCount % 4 == 0)
        {
            Monitor_TrackingBox();
            Monitor_PointCloudV4();
        }
    }
    void Monitor_TrackingBox()
    {
        // A zero count returns early, and a negative count passes neither test and also does
        // nothing.
        if (Singleton<ManageData>.instance._NaNErrorCount == 0)
        {
            return;
        }
        if (Singleton<ManageData>.instance._NaNErrorCount > 0)
        {
            OnMonitorTrackingBox?.Invoke();
            // Clearing the action makes the alert fire at most once for this component's lifetime.
            OnMonitorTrackingBox = null;
        }
    }

    void Monitor_PointCloudV4()
    {
        if (!Singleton<ManageData>.instance._MonitorPointCloudV4Count)
        {
            return;
        }
        if (Singleton<ManageData>.instance._MonitorPointCloudV4Count)
        {
            OnPointCloudV4?.Invoke();
            OnPointCloudV4 = null;
        }
    }

    void SwitchMonitor_TrackingBoxNaN()
    {
        if (Singleton<ManageData>.instance._sysStatus.mode == 3)//回放状态下才开启
        {
            // Each call flips the switch, so successive calls alternate between showing and
            // hiding.
            isSwitchTrackingBox = !isSwitchTrackingBox;
            if (isSwitchTrackingBox)
            {
                // Labels are touched only while their fault condition holds, so a label with no
                // fault stays hidden.
                if (Singleton<ManageData>.instance._NaNErrorCount > 0)
                    text_NaNError_TrackingBox.gameObject.SetActive(true);
                if (Singleton<ManageData>.instance._MonitorPointCloudV4Count)
                {
                    text_PointCloudV4.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Singleton<ManageData>.instance._NaNErrorCount > 0)
                    text_NaNError_TrackingBox.gameObject.SetActive(false);
                if (Singleton<ManageData>.instance._MonitorPointCloudV4Count)
                {
                    text_PointCloudV4.gameObject.SetActive(false);
                }
            }
        }
    }
}
