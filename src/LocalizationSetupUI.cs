/*
 * Sets the settings screen labels in Chinese or English. Start registers UpdateDisplay with
 * SingletonManager, so a broadcast language index relabels the screen, and then applies English
 * once. Index 0 selects Chinese and 1 selects English. UpdateDisplay sets the section headings and
 * passes the index on to SwitchGraphicalDisplay, which fills the graphical display panel. All
 * texts are fixed strings in this class, not entries from the ManageData tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationSetupUI : MonoBehaviour
    //change the languages of the UI with the changes of the mode of chinese and english
{
    /// <summary>
    /// Section headings of the settings menu, set by UpdateDisplay.
    /// </summary>
    public Text textSettings;
    [Header("设置-图形显示")] public Text textGraphicalDisplay;
    [Header("设置-车辆")] public Text textVehicle;
    [Header("设置-维护")] public Text textMaintain;
    [Header("设置-软件")] public Text textSoftware;
    [Header("设置-免责说明")] public Text textDisclaimer;

    /// <summary>
    /// Labels of the graphical display panel, set by SwitchGraphicalDisplay.
    /// </summary>
    public Text textTitleGraphicalDisplay;
    public Text textDisplayVehicle;
    public Text textLidar;
    public Text textRadar;
    public Text textTrackerBoxDisplay;
    public Text textTrackerLidar;
    public Text textTrackerRadar;
    public Text textTrajectory;
    [Header("点云显示")] public Text textPointCloudDisplay;
    public Text textAltitudeDisplay;
    public Text textAccumulationPointCloudDisplay;
    public Text textPointCloudColorDisplay;
    [Header("Freespace显示")] public Text textFreespaceDisplay;
    [Header("Freespace通行区域")] public Text textFreespaceAreaDisplay;
    [Header("透明车辆显示")] public Text textTransparencyCarDisplay;
    [Header("抗锯齿")] public Text text_Anti_aliasing;
    public Text textCarDrivingTrack;
    [Header("在线模式")] public Text textOnlineMode;
    public Text textOnlineModeCurrentFrame;
    public Text textOnlineHint;
    /// <summary>
    /// Software panel title, switched together with the section headings.
    /// </summary>
    [Header("软件")] public Text textTiltleSoftware;

    // Start is called before the first frame update
    void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(UpdateDisplay);
        // Shows English at start, before any language broadcast arrives.
        UpdateDisplay(1);
    }

    private void UpdateDisplay(int index)
    {
        // Any index other than 0 or 1 leaves the section headings as they were.
        switch (index)
        {
            case 0:
                textSettings.text = "设置";
                textGraphicalDisplay.text = "图形显示";
                textVehicle.text = "车辆";
                textMaintain.text = "维护";
                textSoftware.text = "软件";
                textTiltleSoftware.text = "软件";
                textDisclaimer.text = "免责说明";
                break;
            case 1:
                textSettings.text = "Settings";
                textGraphicalDisplay.text = "Graphical Display";
                textVehicle.text = "Vehicle";
                textMaintain.text = "Maintain";
                textSoftware.text = "Software";
                textTiltleSoftware.text = "Software";
                textDisclaimer.text = "Disclaimer";
                break;
            default:
                break;
        }

        // Called for every index, so even an unknown index updates the panel labels.
        SwitchGraphicalDisplay(index);
    }

    private void SwitchGraphicalDisplay(int index)
    {
        // Only 0 gives Chinese here. Any other index gives English, so index 2 leaves the headings
        // unchanged but switches the panel to English.
        if (index == 0)
        {
            textTitleGraphicalDisplay.text = "图形显示";
            textDisplayVehicle.text = "车辆显示";
            textLidar.text = "激光";
            textRadar.text = "雷达";
            textTrackerBoxDisplay.text = "TrackerBox显示";
            textTrackerLidar.text = "激光";
            textTrackerRadar.text = "雷达";
            textTrajectory.text = "轨迹";
            textPointCloudDisplay.text = "点云显示";
            // The height range shown is the same in both languages; only the wording changes.
            textAltitudeDisplay.text = "高度显示（-1.5m—20.0m）";
            textAccumulationPointCloudDisplay.text = "累加点云显示";
            textPointCloudColorDisplay.text = "点云颜色显示";
            textFreespaceDisplay.text = "FreeSpace显示";
            textFreespaceAreaDisplay.text = "FreeSpace可通行区域";
            textTransparencyCarDisplay.text = "3D车辆透明显示";
            text_Anti_aliasing.text = "图形抗锯齿";
            textCarDrivingTrack.text = "自车行驶轨迹";
            textOnlineMode.text = "在线模式";
            textOnlineModeCurrentFrame.text = "当前帧:";
            textOnlineHint.text = "是否切换在线模式";
        }
        else
        {
            // English texts for index 1 and for every index that is not 0.
            textTitleGraphicalDisplay.text = "Graphical Display";
            textDisplayVehicle.text = "Vehicle";
            textLidar.text = "Lidar";
            textRadar.text = "Radar";
            textTrackerBoxDisplay.text = "TrackerBox";
            textTrackerLidar.text = "Lidar";
            textTrackerRadar.text = "Radar";
            textTrajectory.text = "Trajectory";
            textPointCloudDisplay.text = "Point Cloud";
            textAltitudeDisplay.text = "Z-axis（-1.5m—20.0m）";
            textAccumulationPointCloudDisplay.text = "Accumulation Point Cloud";
            textPointCloudColorDisplay.text = "Point Cloud Color";
            textFreespaceDisplay.text = "FreeSpace Display";
            textFreespaceAreaDisplay.text = "FreeSpace Passable Area";
            textTransparencyCarDisplay.text = "3D Vehicle Transparency";
            text_Anti_aliasing.text = "Anti-Aliasing";
            textCarDrivingTrack.text = "Car Driving Track";
            textOnlineMode.text = "Online";
            textOnlineModeCurrentFrame.text = "Frame:";
            textOnlineHint.text = "Whether to switch to online mode";
        }
    }
}
