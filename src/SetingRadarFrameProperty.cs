/*
 * Sends a playback request starting at the frame number typed into an input field once editing
 * ends. It sets the start frame, back status and step value before invoking the request by name,
 * and unparseable text gives frame 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetingRadarFrameProperty : UIDrag
{
    public Text text_RadarFramerange;
    public InputField inputField_frame;

    private void Start()
    {

        #region 監聽

        inputField_frame.onEndEdit.RemoveAllListeners();
        inputField_frame.onEndEdit.AddListener((string value) => {
            int.TryParse(value, out int val);
            Singleton<ManageData>.instance._StartFrameID = val;
            Singleton<ManageData>.instance._BackStatus = 4;
            Singleton<ManageData>.instance._StepValue = 0;
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("RequestPlayBackStatus");
        });

        #endregion
    }

}
