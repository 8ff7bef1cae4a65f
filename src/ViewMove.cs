/*
 * Drives the top and side view cameras from mouse and keyboard. basetransform_Top is the pivot the
 * top camera orbits (its CameraOrbit distance sets the zoom). Each LateUpdate aligns the pivot to
 * the camera, pins a marker to the pivot's screen position, pans with the middle mouse button,
 * moves with W/A/S/D, and, while zoom-region mode is on, lets a right-button drag pick a rectangle
 * to fit the view to. ManageData supplies which view is active (Is_ViewStatus_Top_Left) and the
 * mode in View3D_2D: 2 and 3 choose the 2D and 3D behaviour. Input is skipped while the pointer is
 * over UI.
 */
using UnityEngine;
using Simulation.Data;
using UnityEngine.UI;
using System.Net.Sockets;

public class ViewMove : MonoBehaviour
{
    public Transform basetransform_Top;
    public Transform basetransform_Left;
     
    float offset_x;
    float offset_y;

    public RawImage cursorTexture;
    public RawImage Point_objTag;

    public Camera cameraTop;
    public Camera cameraLeft;


    #region zoom region vars
    [Header("zoomregion image")]
    public Image imageZoomRegion;
    public Image mouseCursor;
    public Canvas _Canvas;
    public Button buttonZoomRegion;

    /// <summary>
    /// Canvas-local corners of the drag rectangle: where the right button went down, and where the
    /// mouse is now.
    /// </summary>
    Vector2 oneVector2D;
    Vector2 twoVector2D;

    /// <summary>
    /// World-space corners of the same drag. Their midpoint and spacing decide the new pivot and
    /// zoom on release.
    /// </summary>
    Vector3 oneV3 = Vector3.zero;
    Vector3 twoV3 = Vector3.zero;
    /// <summary>
    /// isZoomResgion is true only during a right-button drag; iszoom is the mode switch flipped by
    /// OnChangeZoomRegion.
    /// </summary>
    bool isZoomResgion;
    bool iszoom;
    float w;
    float h;

    /// <summary>
    /// Overwritten with the orbit distance on every frame the middle button is held, then used as
    /// the pan Lerp speed.
    /// </summary>
    public float frameOffset = 100f;
    #endregion
    // Start is called before the first frame update
    void Start()
    { 
        SingletonManager.Instance.AttachMethod(SetPoint_objTag);

        cursorTexture.gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        // Copying the camera's rotation makes the pivot's right and up axes match the screen, so
        // pans and W/A/S/D follow what the user sees.
        basetransform_Top.rotation = cameraTop.transform.rotation;
        SetPoint_objTag();

        if (Input.GetMouseButton(2))
        { 
            // Tying pan speed to orbit distance makes panning faster when zoomed out.
            frameOffset = cameraTop.GetComponent<CameraOrbit>().distance;

            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                if (Singleton<ManageData>.instance.Is_ViewStatus_Top_Left)
                {   
                     Vector3 newCenter = basetransform_Top.position - basetransform_Top.right * Input.GetAxisRaw("Mouse X") - basetransform_Top.up * Input.GetAxisRaw("Mouse Y");
                   // The pivot moves against the mouse motion. With distance 30 and deltaTime
                   // 0.016 the Lerp factor is 0.48; past 1 it is clamped and the pivot jumps
                   // straight to newCenter.
                   basetransform_Top.position = Vector3.Lerp(basetransform_Top.position, newCenter, frameOffset * Time.deltaTime);
                    if (Singleton<ManageData>.instance.View3D_2D == 2)
                    {
                        // In 2D mode the camera follows the pivot, 50 units above the new center.
                        cameraTop.transform.position = Vector3.Lerp(cameraTop.transform.position, newCenter + new Vector3(0f, 50f, 0f), frameOffset * Time.deltaTime);

                    }
                }
                else
                { 
                    // The side camera moves directly, scaled by 20 × deltaTime, with no Lerp.
                    Vector3 newCenter = cameraLeft.transform.position - cameraLeft.transform.right * Input.GetAxisRaw("Mouse X") * 20f * Time.deltaTime - cameraLeft.transform.up * Input.GetAxisRaw("Mouse Y") * 20f * Time.deltaTime;
                    cameraLeft.transform.position = newCenter;
                }
            }
            // The custom cursor and marker show while the button is held even over UI; only the
            // pan itself is blocked there.
            cursorTexture.gameObject.SetActive(true);
            Point_objTag.gameObject.SetActive(true);
            Cursor.visible = false;
            cursorTexture.rectTransform.position = Input.mousePosition; 
        }
        else if (Input.GetMouseButtonUp(2))
        {
            Cursor.visible = true;
            this.cursorTexture.gameObject.SetActive(false);
            Point_objTag.gameObject.SetActive(false);
        }


        // Held keys move at 50 units per second in local space. W and S do nothing when View3D_2D
        // is neither 2 nor 3.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetKey(KeyCode.W))
            {
                if (Singleton<ManageData>.instance.View3D_2D == 3)
                {
                    // In 3D mode W and S move the pivot along its own forward axis and leave the
                    // camera alone.
                    basetransform_Top.Translate(Vector3.forward * Time.deltaTime * 50f);
                }
                if (Singleton<ManageData>.instance.View3D_2D == 2)
                {
                    basetransform_Top.Translate(Vector3.up * Time.deltaTime * 50f);
                    cameraTop.transform.Translate(Vector3.up * Time.deltaTime * 50f);
                }

            }
            if (Input.GetKey(KeyCode.S))
            {
                if (Singleton<ManageData>.instance.View3D_2D == 3)
                {
                    basetransform_Top.Translate(Vector3.forward * -1f * Time.deltaTime * 50f);
                }
                if (Singleton<ManageData>.instance.View3D_2D == 2)
                {
                    basetransform_Top.Translate(Vector3.up * -1f * Time.deltaTime * 50f);
                    cameraTop.transform.Translate(Vector3.up * -1f * Time.deltaTime * 50f);
                }
            }
            if (Input.GetKey(KeyCode.A))
            {
                // A and D move the pivot and the top camera together in every mode.
                basetransform_Top.Translate(Vector3.left * 1f * Time.deltaTime * 50f);
                cameraTop.transform.Translate(Vector3.left * 1f * Time.deltaTime * 50f);

            }
            if (Input.GetKey(KeyCode.D))
            {
                basetransform_Top.Translate(Vector3.left * -1f * Time.deltaTime * 50f);
                cameraTop.transform.Translate(Vector3.left * -1f * Time.deltaTime * 50f);
            }
        }

        // Both zoom methods run, but each acts only when View3D_2D is its own mode.
        if (iszoom)
        {
            ZoomRegionView2D();
            ZoomRegionView3D();
            UpdateZoomRegionUI();
        }
    }

    void SetPoint_objTag()
    {
        // Keeps the marker over the pivot's projected screen position.
        Vector3 screenPoint = cameraTop.WorldToScreenPoint(basetransform_Top.position);

        Point_objTag.rectTransform.position = screenPoint;

    }


    /// <summary>
    /// zoom region 
    /// </summary>
    #region zoom region
    void ZoomRegionView2D()
    {
      
        if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Singleton<ManageData>.instance.View3D_2D == 2)
        { 
            if (Input.GetMouseButtonDown(1))
            {
                Cursor.visible = false;
                // The world point is taken at a depth along the view equal to the camera's height.
                oneV3 = MousePosToWorldPos();
                isZoomResgion = true;
                oneVector2D = MousePosToUIpos();
            }
            if (Input.GetMouseButton(1))
            { 
                twoV3 = MousePosToWorldPos(); 
            }
            if (Input.GetMouseButtonUp(1))
            { 

                // The zoom distance uses only x: both branches equal 4 plus half the x span. x =
                // 10 and -6 gives 4 + 16/2 = 12; x = 10 and 6 gives 4 + 4/2 = 6.
                Vector3 v3_center = (oneV3 + twoV3) / 2f;
                float distance = 0;

                if (oneV3.x * twoV3.x > 0)
                {
                    distance = 4 + Mathf.Abs(Mathf.Abs(oneV3.x) - Mathf.Abs(twoV3.x)) / 2f;
                }
                else
                {
                    distance = 4 + (Mathf.Abs(oneV3.x) + Mathf.Abs(twoV3.x)) / 2f;
                }

                float cam_y = cameraTop.transform.position.y;
                // The pivot is put on y = 0 at the rectangle's center, and the camera moves over
                // it keeping its height.
                Vector3 baseCenter = new Vector3(v3_center.x, 0, v3_center.z);
                basetransform_Top.position = baseCenter;
                cameraTop.transform.position = new Vector3(v3_center.x, cam_y, v3_center.z);
                cameraTop.GetComponent<CameraOrbit>().distance = distance; 

                isZoomResgion = false;

                Cursor.visible = true;
                mouseCursor.gameObject.SetActive(false);
                // Resets the rectangle size so the next drag starts from nothing.
                h = 0;
                w = 0;
                imageZoomRegion.gameObject.SetActive(false); 
            }
        }
    }
    void UpdateZoomRegionUI()
    {
        if (isZoomResgion)
        { 
            twoVector2D = MousePosToUIpos();
            // Corners (100,50) and (300,-50) give a rectangle centered at (200,0) with size
            // (200,100).
            h = Mathf.Abs(oneVector2D.y - twoVector2D.y);
            w = Mathf.Abs(oneVector2D.x - twoVector2D.x);
            imageZoomRegion.rectTransform.localPosition = (oneVector2D + twoVector2D) / 2f;
            imageZoomRegion.rectTransform.sizeDelta = new Vector2(w, h);

            imageZoomRegion.gameObject.SetActive(true);
            mouseCursor.gameObject.SetActive(true);
            mouseCursor.rectTransform.position = Input.mousePosition;

           
        }
    }
    public void OnChangeZoomRegion()
    {
        // Public toggle for zoom-region mode. The button tint shows its state.
        iszoom = !iszoom;

        if (iszoom)
        {
            buttonZoomRegion.GetComponent<Image>().color = new Color(0.24705882f, 0.5921569f, 0.91764706f);
        }
        else
        {
            buttonZoomRegion.GetComponent<Image>().color = new Color(0.74509805f, 0.74509805f, 0.74509805f);    
        } 
    }

    Vector3 MousePosToWorldPos()
    {
        float cam_y = cameraTop.transform.position.y;
        var screenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, cam_y);
        return cameraTop.ScreenToWorldPoint(screenPos);
    }

    Vector2 MousePosToUIpos()
    {
        Vector2 localPos = Vector2.one;
        // Converts the mouse into the canvas's local space, using the canvas's world camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_Canvas.transform as RectTransform, Input.mousePosition, _Canvas.worldCamera, out localPos);
        return localPos;
    }
     
    void ZoomRegionView3D()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Singleton<ManageData>.instance.View3D_2D == 3)
        {
            //鼠标右键按下
            if (Input.GetMouseButtonDown(1))
            {
                // Hits only objects on layer 13, within 2000 units. On a miss oneV3 keeps its
                // earlier value.
                LayerMask topLayer = 1 << 13;
                if (Physics.Raycast(cameraTop.ScreenPointToRay(Input.mousePosition),out RaycastHit hit1, 2000, topLayer))
                {
                    oneV3 = hit1.point;
                }

                Cursor.visible = false;

                isZoomResgion = true; 
                oneVector2D = MousePosToUIpos();
            }
            //鼠标右键长按，记录选区的另一角
            if (Input.GetMouseButton(1) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                LayerMask topLayer = 1 << 13;
                if (Physics.Raycast(cameraTop.ScreenPointToRay(Input.mousePosition), out RaycastHit hit2, 2000, topLayer))
                {
                    twoV3 = hit2.point;
                }

            }
            //鼠标右键抬起，执行缩放
            if (Input.GetMouseButtonUp(1))
            { 
                basetransform_Top.position = (oneV3 + twoV3) / 2f;
                // Corners (0,0,0) and (30,0,40) put the pivot at (15,0,20) with orbit distance 50.
                cameraTop.GetComponent<CameraOrbit>().distance = Vector3.Distance(oneV3, twoV3);

                isZoomResgion = false;

                Cursor.visible = true;

                mouseCursor.gameObject.SetActive(false);

                h = 0;
                w = 0;

                imageZoomRegion.gameObject.SetActive(false); 
            }
        } 
    }
    #endregion
}
