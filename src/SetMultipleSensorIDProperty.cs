/*
 * Six toggles each write an sbyte into their own ManageData sensor field: the sensor index, 0 to
 * 5, when on, and -1 when off. ChangeSetingSensorIDPopup copies this panel's active state into
 * Is_PointCloudPopupSeting, but only while the point-cloud popup is hidden. Fields keep their
 * values until a toggle first changes, because listeners run only on change.
 */
using UnityEngine;
using UnityEngine.UI;

using DataSpace;
//Solo设置
public class SetMultipleSensorIDProperty : UIDrag
{
    public Toggle toggle_sensorID_0;
    public Toggle toggle_sensorID_1;
    public Toggle toggle_sensorID_2;
    public Toggle toggle_sensorID_3;
    public Toggle toggle_sensorID_4;
    public Toggle toggle_sensorID_5;

    [Header("点云设置弹窗")]
    public GameObject PointCloudPopupOBJ;


#pragma warning disable 0109

    new void Start()
    {
        toggle_sensorID_0.onValueChanged.RemoveAllListeners();
        toggle_sensorID_0.onValueChanged.AddListener(delegate (bool value) {
            // On gives 0 and off gives -1. Because 0 is a valid sensor index, only -1 marks this
            // sensor as off.
            Singleton<ManageData>.instance.pointcloud_sensorDevice_0 = value ? (sbyte)(0) : (sbyte)(-1);
        });

        toggle_sensorID_1.onValueChanged.RemoveAllListeners();
        toggle_sensorID_1.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance.pointcloud_sensorDevice_1 = value ? (sbyte)(1) : (sbyte)(-1);
        });

        toggle_sensorID_2.onValueChanged.RemoveAllListeners();
        toggle_sensorID_2.onValueChanged.AddListener(delegate (bool value) {
            // For example, toggle 2 on writes 2 and off writes -1.
            Singleton<ManageData>.instance.pointcloud_sensorDevice_2 = value ? (sbyte)(2) : (sbyte)(-1);
        });

        toggle_sensorID_3.onValueChanged.RemoveAllListeners();
        toggle_sensorID_3.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance.pointcloud_sensorDevice_3 = value ? (sbyte)(3) : (sbyte)(-1);
        });

        toggle_sensorID_4.onValueChanged.RemoveAllListeners();
        toggle_sensorID_4.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance.pointcloud_sensorDevice_4 = value ? (sbyte)(4) : (sbyte)(-1);
        });

        toggle_sensorID_5.onValueChanged.RemoveAllListeners();
        toggle_sensorID_5.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance.pointcloud_sensorDevice_5 = value ? (sbyte)(5) : (sbyte)(-1);
        });

    }

    public void ChangeSetingSensorIDPopup()
    {
        // While the point-cloud popup is visible, the flag is left unchanged.
        if (!PointCloudPopupOBJ.activeInHierarchy)
        {
            // Stores true or false according to whether this panel is currently active anywhere in
            // the hierarchy.
            Singleton<ManageData>.instance.Is_PointCloudPopupSeting = this.gameObject.activeInHierarchy;
        }
    }
}
