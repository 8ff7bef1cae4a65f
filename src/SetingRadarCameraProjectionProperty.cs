/*
 * Lets the user position a projection overlay and set a camera's field of view, loading these
 * values from a streaming-assets config file at start and writing them back on save. Start
 * launches the load coroutine and then wires the controls. Sliders, arrow buttons and the
 * field-of-view input all write into the shared offset and field-of-view fields, and
 * SetShowCameraPosInfo pushes those fields back to the overlay, camera, label and sliders. The
 * load finishes asynchronously, so the controls are live before the stored values arrive.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

public class SetingRadarCameraProjectionProperty : UIDrag
{
    #region UI元件

    public Slider slider_X;
    public Slider slider_Y;
    public Toggle radarCameraToggle;
    public Button buttonUP;
    public Button buttonDOWN;
    public Button buttonLEFT;
    public Button buttonRIGHT;
    public GameObject radarCameraProjectionObjs;

    #endregion
    #region 全域參數

    /// <summary>
    /// Current overlay offset in anchored-position units, shared by the sliders, buttons, load and
    /// save.
    /// </summary>
    private float imageOffset_x, imageOffset_y;
    public Camera cam;
    /// <summary>
    /// Field of view that SetShowCameraPosInfo applies to the camera, set by the load and by the
    /// input field.
    /// </summary>
    private float filedOfView;
    /// <summary>
    /// Holds the parsed config, so save rewrites these keys in place and keeps any other keys the
    /// file had.
    /// </summary>
    private JObject keyValuePairs = new JObject();

    public InputField inputField_Camera;
    public Text textCameraPos;
    public Button buttonSave;

    #endregion
    private void Start()
    {
        // Runs asynchronously, and SetShowCameraPosInfo is called only after the file is parsed.
        this.StartCoroutine(LoadCameraProjection(SetShowCameraPosInfo));

        // Shows the camera's value at start, before the loaded field of view is applied.
        inputField_Camera.text = $"{cam.fieldOfView}";

        #region 監聽

        radarCameraToggle.onValueChanged.RemoveAllListeners();
        radarCameraToggle.onValueChanged.AddListener((bool ison) =>
        {
            if (ison)
            {
                cam.gameObject.SetActive(true);
                radarCameraProjectionObjs.gameObject.SetActive(true);
            }
            else
            {
                cam.gameObject.SetActive(false);
                radarCameraProjectionObjs.gameObject.SetActive(false);
            }
        });


        slider_X.onValueChanged.RemoveAllListeners();
        slider_X.onValueChanged.AddListener((float x) => {
            imageOffset_x = x;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });

        slider_Y.onValueChanged.RemoveAllListeners();
        slider_Y.onValueChanged.AddListener((float y) => {
            imageOffset_y = y;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });

        buttonUP.onClick.RemoveAllListeners();
        buttonUP.onClick.AddListener(() => {
            // Each arrow button nudges the offset by one unit, so a y of 10 becomes 11.
            imageOffset_y++;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });

        buttonDOWN.onClick.RemoveAllListeners();
        buttonDOWN.onClick.AddListener(() => {
            imageOffset_y--;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });

        buttonLEFT.onClick.RemoveAllListeners();
        buttonLEFT.onClick.AddListener(() => {
            imageOffset_x--;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });

        buttonRIGHT.onClick.RemoveAllListeners();
        buttonRIGHT.onClick.AddListener(() => {
            imageOffset_x++;
            radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
            SetShowCameraPosInfo();
        });


        inputField_Camera.onValueChanged.RemoveAllListeners();
        inputField_Camera.onValueChanged.AddListener((string value) => {
            // Text that fails to parse leaves val at 0, and that 0 is applied to the camera as is.
            float.TryParse(value, out float val);
            cam.fieldOfView = filedOfView = val;
        });

        buttonSave.onClick.RemoveAllListeners();
        buttonSave.onClick.AddListener(() => {
            SaveCameraProjectionConfig();
        });

        #endregion
    }

    private void SetShowCameraPosInfo()
    {
        radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(imageOffset_x, imageOffset_y, 0);
        textCameraPos.text = radarCameraProjectionObjs.GetComponent<RectTransform>().anchoredPosition.ToString();
        cam.fieldOfView = filedOfView;

        // Setting a slider fires its listener only when the value changes, so the re-entry into
        // this method stops after one round. A slider also clamps to its range, and its listener
        // then writes the clamped value back into the offset.
        slider_X.value = imageOffset_x;
        slider_Y.value = imageOffset_y;
    }


    IEnumerator LoadCameraProjection(System.Action A)
    {
        string configPosition = Application.streamingAssetsPath + "/RadarCameraProjection";
        string result = "";
        UnityWebRequest WWWrequest = UnityWebRequest.Get(configPosition);
        yield return WWWrequest.SendWebRequest();
        if (WWWrequest.result == UnityWebRequest.Result.Success)
        {
            // The file stores the members without outer braces, which is how save trims them, so
            // the braces are restored before parsing.
            result = "{" + WWWrequest.downloadHandler.text + "}";
        }
        else
        {
            Debug.Log("load error");
        }

        keyValuePairs = JObject.Parse(result);

        imageOffset_x = (float)keyValuePairs["CameraProjection_posX"];
        Debug.Log($"imageOffset_x:{imageOffset_x}");
        imageOffset_y = (float)keyValuePairs["CameraProjection_posY"];
        filedOfView = (float)keyValuePairs["CameraProjection_fieldOfView"];

        WWWrequest.Dispose();

        // Invoked only after all three values are stored, so the UI reflects the file.
        A?.Invoke();

        yield return 0;
    }


    void SaveCameraProjectionConfig()
    {
        string configPosition = Application.streamingAssetsPath + "/RadarCameraProjection";

        keyValuePairs["CameraProjection_posX"] = imageOffset_x;
        keyValuePairs["CameraProjection_posY"] = imageOffset_y;
        // Reads the camera rather than the field, which the input listener keeps equal to it.
        keyValuePairs["CameraProjection_fieldOfView"] = cam.fieldOfView;

        // Trimming strips the outer braces and line breaks, so "{\n  "CameraProjection_posX":
        // 5.0\n}" is written as the comment line followed by "  "CameraProjection_posX": 5.0", the
        // shape the loader wraps in braces again.
        File.WriteAllText(configPosition, "/*Canvas Pos*/\n" + keyValuePairs.ToString().Trim(new char[] { '{', '}', '\n', '\r' }));
    }

}
