/*
 * Draws one tracked object as a sized, rotated box with a text label; Feature_TOS_TrackBox calls
 * it once per pooled box. DrawTrackBox first hides the box and clears the label. Then, only if the
 * object is active in the hierarchy, it turns the status record into a scene position, size and
 * yaw, and picks the label text and material. Last, it orients and scales the label for the
 * current view status. Start builds the view-status table and caches the main camera. Start and
 * OnEnable both fetch and enable the box's MeshRenderer.
 */
using DataSpace;
using System.Collections.Generic;
using UnityEngine;

public class Tos_TrackProperty : MonoBehaviour
{
    public Vector3 center = Vector3.zero; 
    public GameObject TrackBox;         //追踪物体框

    private MeshRenderer TrackBoxMeshRender;
    public Material TrackBoxMateria_0;
    public Material TrackBoxMateria_l;
    public Material TrackBoxMateria_2;
    public Material TrackBoxMateria_targetIndex;

    /// <summary>
    /// L, W and H mirror the last Length, Width and Height written into the box scale.
    /// </summary>
    public float L;                     //长
    public float W;                     //宽
    public float H;                     //高
    public float yaw;                   //偏航角
    public float angle;                 //转动角度
    public Transform textParent;        //文字父物体
    public TextMesh cdType_Text;          //中间文字
    public byte cd_type;               //目标状态
    public tos_aeb_target aeb_Target; //目标名称
    /// <summary>
    /// Label offset from the box center. Its y is reset to the box height plus 1 on every draw.
    /// </summary>
    private Vector3 temptextParentPostion = new Vector3(0, 2f, 0);   //文字父物体偏移

    private Vector3 scale = Vector3.one;
    private Camera _camera;

    /// <summary>
    /// Maps a view status to an action that rotates and scales the label. Filled once in Start.
    /// </summary>
    private Dictionary<int, System.Action> DictextScales = new Dictionary<int, System.Action>();

    void Start()
    {
        InitDictextScales();

        initMode();

        TrackBoxMeshRender = TrackBox.GetComponent<MeshRenderer>();
        TrackBoxMeshRender.enabled = true;
    }

    private void OnEnable()
    {
        TrackBoxMeshRender = TrackBox.GetComponent<MeshRenderer>();
        TrackBoxMeshRender.enabled = true;
    }

    public void DrawTrackBox(TrackingBox_Status_t trackingBox)
    {
        // The reset runs before the active check, so a call on an inactive object only hides the
        // box and clears the label.
        initMode();

        if (gameObject.activeInHierarchy)
        {
            // Axes are remapped: scene x = -CenterX, scene y = CenterZ, scene z = -CenterY. For
            // example, center (10, 2, 1) lands at (-10, 1, -2).
            center.x = -1 * trackingBox.CenterX;
            center.y = 1 * trackingBox.CenterZ;
            center.z = -1 * trackingBox.CenterY;

            scale.x = trackingBox.Length;
            L = scale.x;
            scale.y = trackingBox.Width;
            W = scale.y;
            scale.z = trackingBox.Height;
            H = scale.z;
            // The label sits 1 unit above the box height; H = 1.5 puts it at center + (0, 2.5, 0).
            temptextParentPostion.y = H + 1f;

            TrackBox.gameObject.SetActive(true);
            SwitchColor(trackingBox.cdl_type, trackingBox.target_index);
            SetID_textScale(Singleton<ManageData>.instance.ViewDistanceStatus);

            TrackBox.transform.localScale = scale;
            TrackBox.transform.localPosition = center;
            textParent.transform.localPosition = center + temptextParentPostion;

            Setyaw(trackingBox);
        }
    }

    /// <summary>
    /// 根据数据排列颜色等
    /// </summary>
    /// <param name="Cdltype"></param>
    /// <param name="TargetIndex"></param>
    void SwitchColor(byte Cdltype, byte TargetIndex)
    {
        this.cd_type = Cdltype;

        // The target index byte is cast directly to tos_aeb_target. Values with no case below
        // leave the label empty, as initMode cleared it.
        this.aeb_Target = (tos_aeb_target)TargetIndex;

        switch (aeb_Target)
        {
            case tos_aeb_target.L0:
                cdType_Text.text = $"{tos_aeb_target.L0}";
                break;
            case tos_aeb_target.L1:
                cdType_Text.text = $"{tos_aeb_target.L1}";
                break;
            case tos_aeb_target.R0:
                cdType_Text.text = $"{tos_aeb_target.R0}";
                break;
            case tos_aeb_target.R1:
                cdType_Text.text = $"{tos_aeb_target.R1}";
                break;
            case tos_aeb_target.C0:
                cdType_Text.text = $"{tos_aeb_target.C0}";
                break;
            case tos_aeb_target.C1:
                cdType_Text.text = $"{tos_aeb_target.C1}";
                break;
            case tos_aeb_target.C2:
                cdType_Text.text = $"{tos_aeb_target.C2}";
                break;
            case tos_aeb_target.CR0:
                cdType_Text.text = $"{tos_aeb_target.CR0}";
                break;
            case tos_aeb_target.CR1:
                cdType_Text.text = $"{tos_aeb_target.CR1}";
                break;
        }

        // Target C0 always uses the target material and stays visible, whatever the cdl type. For
        // other targets, cdl type 0 hides the box and clears the label, and types 1 and 2 pick
        // their materials. Any other value keeps the renderer's previous material and enabled
        // state.
        if (aeb_Target == tos_aeb_target.C0)
        {
            TrackBoxMeshRender.material = TrackBoxMateria_targetIndex;
            TrackBoxMeshRender.enabled = true;
        }
        else
        {
            switch (Cdltype)
            {
                case 0:
                    TrackBoxMeshRender.material = TrackBoxMateria_0;
                    TrackBoxMeshRender.enabled = false;
                    cdType_Text.text = "";
                    break;
                case 1:
                    TrackBoxMeshRender.material = TrackBoxMateria_l;
                    TrackBoxMeshRender.enabled = true;
                    break;
                case 2:
                    TrackBoxMeshRender.material = TrackBoxMateria_2;
                    TrackBoxMeshRender.enabled = true;
                    break;
            }
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    private void initMode()
    {
        TrackBox.gameObject.SetActive(false);
        cdType_Text.text = "";
    }

    private void SetID_textScale(int viewstatus)
    {
        // A status with no entry in the table leaves the label unchanged.
        if (DictextScales.TryGetValue(viewstatus, out var action))
        {
            action.Invoke();
        }
    }

    private void InitDictextScales()
    {
        // The camera is read only once here, so the status 2 action uses the main camera present
        // at Start.
        _camera = Camera.main; // 获取主相机
        DictextScales.Add(0, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        });

        DictextScales.Add(1, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        });

        DictextScales.Add(2, () =>
        {
            if (_camera != null)
            {
                // 让文字始终朝向摄像机
                textParent.rotation = Quaternion.LookRotation(_camera.transform.forward);
            }
            cdType_Text.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        });


        // Statuses 50 to 400 lay the label flat like 0 and 1, with the scale rising to 3, 4, 6, 8
        // and 10.
        DictextScales.Add(50, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(3f, 3f, 3f);
        });

        DictextScales.Add(100, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(4f, 4f, 4f);
        });

        DictextScales.Add(200, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(6f, 6f, 6f);

        });

        DictextScales.Add(300, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(8f, 8f, 8f);

        });

        DictextScales.Add(400, () =>
        {
            textParent.transform.localEulerAngles = new Vector3(90f, 270f, 0f);
            cdType_Text.transform.localScale = new Vector3(10f, 10f, 10f);
        });
    }

    void Setyaw(TrackingBox_Status_t trackingBox)
    {
        yaw = trackingBox.Yaw;
        // Yaw arrives in radians and is negated, so 0.5 rad gives a y angle of about -28.6
        // degrees. The -90 x rotation is written on every call.
        TrackBox.transform.localEulerAngles = new Vector3(-90, -yaw * Mathf.Rad2Deg, 0);
    }
}
