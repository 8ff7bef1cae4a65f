/*
 * Provides a two-click distance measurement. The toolbar button toggles the tool by setting
 * ManageData.SelectStatus to 3. UpdateMeasureDistance, subscribed to the per-frame callback, works
 * while View3D_2D is 2 and reacts to clicks that are not over UI. The first click fixes point A,
 * after which the end follows the cursor with a live distance; the second click fixes point B. The
 * world points are reprojected to the screen every frame, so the line, end markers, label and
 * close button stay on the measured points when the camera moves.
 */
using UnityEngine;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class Feature_Measure_Distance : MonoBehaviour
{
    public Camera _camera;
    public Canvas _canvas;
    [Header("measure distance")] public RawImage measureDistanceLine;
    public Text text_distance;
    /// <summary>
    /// True between the first and second click, while the end point follows the cursor.
    /// </summary>
    private bool is_measure_dis = false;
    [Header("测量")] public Button buttonMeasure;

    public Button buttonCloseMeasure;
    /// <summary>
    /// Toggle state of the measure button; it is also cleared when SelectStatus moves away from 3.
    /// </summary>
    private bool is_measureOn = false;

    [Header("测量线段端点")] public RawImage measureA;
    [Header("测量线段端点")] public RawImage measureB;

    private void Start()
    {
        measureA.enabled = false;
        measureB.enabled = false;
        buttonCloseMeasure.onClick.RemoveAllListeners();
        // The close button clears only the current measurement and leaves the tool on.
        buttonCloseMeasure.onClick.AddListener(() => { HideMeasureLine(); }
        );

        // Measuring runs only through this per-frame event, so it depends on a
        // Feature_UpdateCallBack being in the scene.
        Feature_UpdateCallBack.OnUpdateCallBack += UpdateMeasureDistance;
    }

    private void OnDestroy()
    {
        Feature_UpdateCallBack.OnUpdateCallBack -= UpdateMeasureDistance;
    }

    public void ShowMeasureLine()
    {
        // Each call flips the tool: turning it on colours the button blue, turning it off colours
        // it grey and clears any line.
        is_measureOn = !is_measureOn;
        if (is_measureOn)
        {
            Singleton<ManageData>.instance.SelectStatus = 3;
            buttonMeasure.GetComponent<Image>().color = new Color((float)(63.0 / 255.0), (float)(151.0 / 255.0),
                (float)(234.0 / 255.0));
        }
        else
        {
            Singleton<ManageData>.instance.SelectStatus = 0;
            buttonMeasure.GetComponent<Image>().color = new Color((float)(190.0 / 255.0), (float)(190.0 / 255.0),
                (float)(190.0 / 255.0));
            HideMeasureLine();
        }
    }

    private void HideMeasureLine()
    {
        measureDistanceLine.enabled = false;
        buttonCloseMeasure.gameObject.SetActive(false);
        measureA.enabled = false;
        measureB.enabled = false;
        text_distance.text = "";
        is_measure_dis = false;
        mouseCount = -1;
    }

    /// <summary>
    /// Starts at -1, so the first click makes it 0. Even counts start a new measurement and odd
    /// counts finish it.
    /// </summary>
    private int mouseCount = -1;

    Vector2 onevector = Vector2.zero;
    Vector2 twovector = Vector2.zero;

    private Vector3 worldVector_one = Vector3.zero;
    private Vector3 worldVector_two = Vector3.zero;

    private void UpdateMeasureDistance()
    {
        // Keeps the button grey and the toggle off when SelectStatus was changed elsewhere.
        if (Singleton<ManageData>.instance.SelectStatus != 3)
        {
            is_measureOn = false;
            buttonMeasure.GetComponent<Image>().color = new Color((float)(190.0 / 255.0), (float)(190.0 / 255.0),
                (float)(190.0 / 255.0));
        }

        if (Singleton<ManageData>.instance.View3D_2D == 2 && Singleton<ManageData>.instance.SelectStatus == 3)
        {
            // Clicks over UI elements are ignored, so pressing toolbar buttons does not place
            // points.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() == false &&
                Input.GetMouseButtonDown(0))
            {
                mouseCount += 1;
                Debug.Log("mouseCount:" + mouseCount);
                if (mouseCount % 2 == 0)
                {
                    measureDistanceLine.enabled = true;
                    buttonCloseMeasure.gameObject.SetActive(true);
                    worldVector_one = MousePosToWorldPos();
                    is_measure_dis = true;
                    measureA.enabled = false;
                    measureB.enabled = false;
                }
                else
                {
                    worldVector_two = MousePosToWorldPos();
                    is_measure_dis = false;
                    measureA.enabled = true;
                    measureB.enabled = true;
                }
            }

            if (is_measure_dis)
            {
                worldVector_two = MousePosToWorldPos();
                // Shows at most three decimals, so 1.23456 becomes "1.235m" and 2.5 becomes
                // "2.5m".
                text_distance.text = Vector3.Distance(worldVector_one, worldVector_two).ToString("0.###") + "m";
            }

            onevector = _camera.WorldToScreenPoint(worldVector_one);
            twovector = _camera.WorldToScreenPoint(worldVector_two);

            measureA.rectTransform.position = onevector;
            measureB.rectTransform.position = twovector;
            // The line, label and close button are anchored at point A; DrawLine then sizes and
            // rotates the line toward B.
            measureDistanceLine.rectTransform.position = onevector;
            text_distance.rectTransform.position = onevector;
            buttonCloseMeasure.transform.position = onevector;

            DrawLine(onevector, twovector);
        }else{
            // Clears the measurement once on leaving the mode; the enabled check stops this from
            // repeating every frame.
            if(measureDistanceLine.isActiveAndEnabled){
            measureDistanceLine.enabled = false;
            buttonCloseMeasure.gameObject.SetActive(false);
            text_distance.text = "";
            measureA.enabled = false;
            measureB.enabled = false;
            is_measure_dis = false;
            mouseCount = -1;}
        }
    }

    /// <summary>
    /// 返回屏幕投影至UI的坐标点
    /// </summary>
    /// <returns></returns>
    private Vector2 MousePosToUIpos()
    {
        // Converts the cursor into canvas-local coordinates through the canvas's world camera.
        Vector2 pos = Vector2.one;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.transform as RectTransform,
            Input.mousePosition, _canvas.worldCamera, out pos);
        return pos;
    }

    /// <summary>
    /// 屏幕投影至世界坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 MousePosToWorldPos()
    {
        // Uses the camera height as the depth, so a camera looking straight down from height h
        // maps the cursor onto the plane y = 0.
        float depth = _camera.transform.position.y;
        Vector3 screenposition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, depth);
        return _camera.ScreenToWorldPoint(screenposition);
    }


    /// <summary>
    /// 在a点和b点之间绘制线段
    /// </summary>
    /// <param name="a">起始点</param>
    /// <param name="b">结束点</param>
    private void DrawLine(Vector3 a, Vector3 b)
    {
        // Width is the screen distance and thickness is 3 pixels. The angle from B to A plus 180°
        // points the line from A to B: A (0,0) and B (0,100) give atan2(-100, 0) = -90°, which
        // becomes 90°, pointing up.
        measureDistanceLine.rectTransform.sizeDelta = new Vector2(Vector2.Distance(a, b), 3);
        float angle = Mathf.Atan2(a.y - b.y, a.x - b.x) * 180 / Mathf.PI;
        measureDistanceLine.transform.rotation = Quaternion.Euler(0, 0, angle + 180);
    }
}
