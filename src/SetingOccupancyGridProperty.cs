/*
 * Wires three toggles that switch occupancy-grid features on or off through SingletonManager by
 * method name, recording each toggle's state. After any toggle change, ShowGridObj shows the grid
 * backdrop while any feature is on and the two placeholder objects while all are off. Two buttons
 * flip the shared 2D/3D flags for track boxes and obstacles in ManageData.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetingOccupancyGridProperty : UIDrag {
    public Toggle pointToggle;

    public Toggle trockBoxToggle;

    public Toggle ObstaclesToggle;

    /// <summary>
    /// 占据栅格图表环境
    /// </summary>
    public GameObject gridBackOBJ;
    /// <summary>
    /// 未接入占据栅格图时的表现效果
    /// </summary>
    public GameObject grid_1;
    /// <summary>
    /// 未接入占据栅格图时的表现效果
    /// </summary>
    public GameObject grid_2;   
    /// <summary>
    /// These flags change only inside the toggle listeners, so the backdrop state isn't set until
    /// some toggle changes.
    /// </summary>
    bool isPointOn;
    bool isTrackBoxOn;
    bool isObstaclesOn;

    public Button button2D3DTrackBox;
    public Button button3D3DObstacles;

    void Start() {
        // Clears runtime listeners before adding one, so a second Start call does not stack
        // handlers.
        pointToggle.onValueChanged.RemoveAllListeners();
        pointToggle.onValueChanged.AddListener((bool isOn) => {
            isPointOn = isOn;
            if (isOn) {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("StartOccupancyGridPoint");
            } else {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseOccupancyGridPoint");
            }
            ShowGridObj();
        });

        trockBoxToggle.onValueChanged.RemoveAllListeners();
        trockBoxToggle.onValueChanged.AddListener((bool isOn) => {
            isTrackBoxOn = isOn;
            if (isOn) {
                // Turning on starts the calculation before the track box; turning off stops them
                // in reverse order.
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenGridDataCalculate");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("StartOccupancyGridTrackBox");
            } else {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseOccupancyGridTrackBox");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseGridDataCalculate");
            }
            ShowGridObj();
        });

        ObstaclesToggle.onValueChanged.RemoveAllListeners();
        ObstaclesToggle.onValueChanged.AddListener((bool isOn) => {
            isObstaclesOn = isOn;
            if (isOn) {
                // Same pairing as the track box toggle: calculation opened first, closed last.
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenObstacleGridDataCalculate");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("StartObstaclesOccupancyGrid");
            } else {
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseObstacleOccupancyGrid");
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseObstacleGridDataCalculate");
            }
            ShowGridObj();
        });


        button2D3DTrackBox.onClick.RemoveAllListeners();
        button2D3DTrackBox.onClick.AddListener(() => {
            // Each click flips the shared flag, so an even number of clicks returns it to its
            // starting value.
            Singleton<ManageData>.instance._is2DOr3DTrackBox = !Singleton<ManageData>.instance._is2DOr3DTrackBox;
        });

        button3D3DObstacles.onClick.RemoveAllListeners();
        button3D3DObstacles.onClick.AddListener(() => {
            Singleton<ManageData>.instance._is2DOr3DObstacle = !Singleton<ManageData>.instance._is2DOr3DObstacle;
        });
    }
    /// <summary>
    /// 设置3D区域是否显示
    /// </summary>
    private void ShowGridObj() {
        // Any one enabled feature is enough to show the backdrop, for example point on with the
        // other two off; only when all three are off do the placeholders return.
        if (isPointOn || isTrackBoxOn || isObstaclesOn) {
            gridBackOBJ.SetActive(true);
            grid_1.SetActive(false);
            grid_2.SetActive(false);

        }else {
            gridBackOBJ.SetActive(false);
            grid_1.SetActive(true);
            grid_2.SetActive(true);
        }
    }
}
