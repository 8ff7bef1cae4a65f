/*
 * Shows a floating text label listing a tracked object's diagnostic flags at its on-screen
 * position. ShowTrackInfo projects the given world point through the main camera. If the point is
 * in front of the camera and strictly inside the screen, it writes seven lines of short tag and
 * value pairs from the MvObjBriefReport into the label. Otherwise it blanks the text. In both
 * cases the label moves to the projected point.
 */
using DataSpace;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TrackInfoProperty : MonoBehaviour
{
    /// <summary>
    /// Reused across calls and cleared at the start of each one, so text from the previous object
    /// never carries over.
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder();
    public Text textInfo;

    private Camera _camera;

    private Vector3 screenPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void ShowTrackInfo(MvObjBriefReport mvObj, Vector3 worldVector3)
    {
        stringBuilder.Clear();
        // Camera.main is looked up on every call and must exist, or the projection throws.
        _camera = Camera.main;
        screenPosition = _camera.WorldToScreenPoint(worldVector3);

        // A positive z means the point is in front of the camera. Points behind it can still
        // project inside the screen bounds, so this test keeps their labels hidden.
        if (screenPosition.z > 0 && screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height)
        {
            stringBuilder.Append(string.Format("klf:{0}", mvObj.kf_success));
            stringBuilder.Append(string.Format(" abr:{0}", mvObj.abrupt_mv_guard));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("lrg:{0}", mvObj.large_assct_guard));
            stringBuilder.Append(string.Format(" sng:{0}", mvObj.single_pnt_assctn));
            stringBuilder.Append(string.Format(" sod:{0}", mvObj.SOD_assctn));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("mts:{0}", mvObj.motion_state));
            stringBuilder.Append(string.Format(" ght:{0}", mvObj.ghost_det_type));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("whl:{0}", mvObj.whl_dpl_det));
            stringBuilder.Append(string.Format(" occ:{0}", mvObj.occlusion_state));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("sde:{0}", mvObj.shape_cmpnst_SDE));
            stringBuilder.Append(string.Format(" lin:{0}", mvObj.shape_cmpnst_sideLine));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("bbx:{0}", mvObj.bbx_filter));
            stringBuilder.Append(string.Format(" wtr:{0}", mvObj.water_splash));
            stringBuilder.AppendLine();

            stringBuilder.Append(string.Format("mrg:{0}", mvObj.obj_merge));
            textInfo.text = stringBuilder.ToString();
            // Pixel coordinates are written to a world position, so the label lines up with the
            // point only on a canvas that works in screen pixels, such as an overlay canvas.
            textInfo.transform.position = screenPosition;

        }
        else
        {
            // Blank text hides the label without deactivating the object, so later calls can fill
            // it again.
            textInfo.text = "";
            textInfo.transform.position = screenPosition;
        }
    }
}
