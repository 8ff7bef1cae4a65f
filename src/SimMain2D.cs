/*
 * The button flips ManageData._isSwitch3DMode; listeners added earlier by script are removed first
 * so clicks don't toggle twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimMain2D : MonoBehaviour
{
    public Button buttonSwitch3DMode;

    void Start()
    {
        buttonSwitch3DMode.onClick.RemoveAllListeners();
        buttonSwitch3DMode.onClick.AddListener(() =>
        {
            ManageData.instance._isSwitch3DMode = !ManageData.instance._isSwitch3DMode;
        });
    }
}
