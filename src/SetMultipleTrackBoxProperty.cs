/*
 * Wires eight numbered toggles and three Z switches to shared commands. Toggles 5 to 7 each invoke
 * two named methods through SingletonManager: a switch for one kind of debug track box, then its
 * OnChangeTrack handler. Toggles 8 to 12 only log. Each Z switch sends RequestFeatureCommand with
 * an odd code when on and the next lower even code when off: 11/10, 13/12 and 15/14.
 */
using UnityEngine;
using UnityEngine.UI;

using DataSpace;
using UnityEngine.EventSystems;

public class SetMultipleTrackBoxProperty : UIDrag
{

    /// <summary>
    /// Numbering starts at 5. No toggles 0 to 4 exist on this panel.
    /// </summary>
    public Toggle toggle_index_5;
    public Toggle toggle_index_6;
    public Toggle toggle_index_7;
    public Toggle toggle_index_8;
    public Toggle toggle_index_9;
    public Toggle toggle_index_10;
    public Toggle toggle_index_11;
    public Toggle toggle_index_12;

    [Header("OnChanged Z")]
    //Z开关
    public Toggle toggle_Debug_Z;
    public Toggle toggle_Debug_Dll_Z;
    public Toggle toggle_Base_Debug_Dll_Z;


#pragma warning disable 0109

    new void Start()
    {
        toggle_index_5.onValueChanged.RemoveAllListeners();
        toggle_index_5.onValueChanged.AddListener(delegate (bool value) {
            // The toggle value is ignored. Every change, on or off, invokes the same pair, so any
            // on/off meaning lives in the invoked methods.
            SingletonManager.Instance.InvokeMethod("SwitchDebugTrackBox");
            // The change handler runs after the switch, so it runs with the switch already
            // applied.
            SingletonManager.Instance.InvokeMethod("OnChangeTrack_DEBUG");
            Debug.Log("invok index 5");

        });

        toggle_index_6.onValueChanged.RemoveAllListeners();
        toggle_index_6.onValueChanged.AddListener(delegate (bool value) {
            SingletonManager.Instance.InvokeMethod("SwitchDEBUG_DLLTrackBox");
            SingletonManager.Instance.InvokeMethod("OnChangeTrack_DEBUG_DLL");
            Debug.Log("invok index 6");
        });

        toggle_index_7.onValueChanged.RemoveAllListeners();
        toggle_index_7.onValueChanged.AddListener(delegate (bool value) {
           
            // The same pattern for the base DLL box: switch first, then its change handler.
            SingletonManager.Instance.InvokeMethod("SwitchDEBUG_BASE_DLLTrackBox");
            SingletonManager.Instance.InvokeMethod("OnChangeTrack_DEBUG_BASE_DLL");


            Debug.Log("invok index 7");
        });

        toggle_index_8.onValueChanged.RemoveAllListeners();
        toggle_index_8.onValueChanged.AddListener(delegate (bool value) {
            // Toggles 8 to 12 only write a log line and change no state.
            Debug.Log("invok index 8");
        });

        toggle_index_9.onValueChanged.RemoveAllListeners();
        toggle_index_9.onValueChanged.AddListener(delegate (bool value) {
            Debug.Log("invok index 9");
        });

        toggle_index_10.onValueChanged.RemoveAllListeners();
        toggle_index_10.onValueChanged.AddListener(delegate (bool value) {
            Debug.Log("invok index 10");
        });

        toggle_index_11.onValueChanged.RemoveAllListeners();
        toggle_index_11.onValueChanged.AddListener(delegate (bool value) {
            Debug.Log("invok index 11");
        });

        toggle_index_12.onValueChanged.RemoveAllListeners();
        toggle_index_12.onValueChanged.AddListener(delegate (bool value) {
            Debug.Log("invok index 12");
        });



        //Z开关
        toggle_Debug_Z.onValueChanged.RemoveAllListeners();
        toggle_Debug_Z.onValueChanged.AddListener(delegate (bool isOn) {
           
            // Reads the toggle's isOn, which matches the callback argument at this point.
            if (toggle_Debug_Z.isOn)
            {

                // Sends 11 when Z is on and 10 when it is off.
                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 11);

            }
            else
            {

                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 10);

            }

        });

        //Z开关
        toggle_Debug_Dll_Z.onValueChanged.RemoveAllListeners();
        toggle_Debug_Dll_Z.onValueChanged.AddListener(delegate (bool isOn) {
           
            if (toggle_Debug_Dll_Z.isOn)
            {

                // Sends 13 when on and 12 when off for the DLL Z switch.
                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 13);
            }
            else
            {
                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 12);

            }
        });

        //Z开关
        toggle_Base_Debug_Dll_Z.onValueChanged.RemoveAllListeners();
        toggle_Base_Debug_Dll_Z.onValueChanged.AddListener(delegate (bool isOn) {
           
            if (toggle_Base_Debug_Dll_Z.isOn)
            {
                // Sends 15 when on and 14 when off for the base DLL Z switch.
                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 15);
            }
            else
            {

                SingletonManager.Instance.InvokeMethod<int>("RequestFeatureCommand", 14);
            }
        });




    }
}
