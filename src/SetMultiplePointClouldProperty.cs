/*
 * Six toggles each write a ushort into their own ManageData field: the toggle's index, 0 to 5,
 * when on, and 100 when off. The enable toggle starts the ghost cloud when on and stops it when off. Listeners fire
 * only on change, so the fields keep their existing values until a toggle is first used.
 */
using UnityEngine;
using UnityEngine.UI;

using DataSpace;


//ghost设置
public class SetMultiplePointClouldProperty : UIDrag
{
    [Header("开启")]
    public Toggle toggleEnable;
    public Toggle toggle_index_0;
    public Toggle toggle_index_1;
    public Toggle toggle_index_2;
    public Toggle toggle_index_3;
    public Toggle toggle_index_4;
    public Toggle toggle_index_5;

    void Start()
    {

        toggleEnable.onValueChanged.RemoveAllListeners();
        toggleEnable.onValueChanged.AddListener(delegate (bool value) {
            SingletonManager.Instance.InvokeMethod(value ? "StartGhostPoint" : "StopGhostPoint");
        });

        toggle_index_0.onValueChanged.RemoveAllListeners();
        toggle_index_0.onValueChanged.AddListener(delegate (bool value) {
            // On gives 0 and off gives 100. Because index 0 is a valid on value, only 100 marks
            // this entry as off.
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_0 = value? (ushort)(0): (ushort)100;

        });

        toggle_index_1.onValueChanged.RemoveAllListeners();
        toggle_index_1.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_1 = value ? (ushort)(1) : (ushort)100;
        });

        toggle_index_2.onValueChanged.RemoveAllListeners();
        toggle_index_2.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_2 = value ? (ushort)(2) : (ushort)100;
        });

        toggle_index_3.onValueChanged.RemoveAllListeners();
        toggle_index_3.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_3 = value ? (ushort)(3) : (ushort)100;
        });


        toggle_index_4.onValueChanged.RemoveAllListeners();
        toggle_index_4.onValueChanged.AddListener(delegate (bool value) {
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_4 = value ? (ushort)(4) : (ushort)100;

        });

        toggle_index_5.onValueChanged.RemoveAllListeners();
        toggle_index_5.onValueChanged.AddListener(delegate (bool value) {
            // For example, toggle 5 on writes 5 and off writes 100.
            Singleton<ManageData>.instance._Is_ShowghostPointCloud_5 = value ? (ushort)(5) : (ushort)100;
        });
    }

}
