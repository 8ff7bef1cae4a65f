/*
 * Each frame, projects every tracked object through _cameraA to screen space and places a matching
 * UI point on a 1280×720 layout. It also moves _transformImagePoint to the raw screen position.
 * The two lists are paired by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FusionPointCameraProjection : MonoBehaviour
{
    public Camera _cameraA;

    public List<Transform> _transformobj = new List<Transform>();
    public List<RectTransform> _transformobjImagePoint = new List<RectTransform>();

    public Camera _cameraB;

    public RectTransform _transformImagePoint;
    // Start is called before the first frame update

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _transformobj.Count; i++)
        {
            Vector3 vector3Pos = _cameraA.WorldToScreenPoint(_transformobj[i].position);
            _transformImagePoint.position = vector3Pos;
            Debug.Log(string.Format("pos:{0}", vector3Pos));
            //宽和度的变化
            float Wasp = vector3Pos.x / Screen.width;
            float Hasp = vector3Pos.y / Screen.height;

            float pointx = Wasp * 1280 / 2;
            Debug.Log(string.Format("pointx{0}", pointx));
            float pointy = Hasp * 720 / 2;
            Debug.Log(string.Format("pointy{0}", pointy));
            _transformobjImagePoint[i].localPosition = new Vector3(pointx - 1280 / 2, pointy);
        }
    }
}
