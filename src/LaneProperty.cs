/*
 * Draws a lane's two boundary lines and a road surface from two cubic polyline segments.
 * UpdateDrawLane chooses the surface material from the road type. It samples both cubics at evenly
 * spaced x values and writes the samples to the line renderers and control-point transforms.
 * Everything is hidden when the left segment is invalid. OnInitRest hides the surface and moves
 * every control point to the origin.
 */
using DataSpace;
using LitJson;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class LaneProperty : MonoBehaviour
{
    //获取LineRenderer组件
    public LineRenderer lineRenderer_L;
    public LineRenderer lineRenderer_R;
    public GameObject laneLineParentObJ_L; //左预览线 父物体 用来控制激活状态
    public GameObject laneLineParentObJ_R; //右预览线 父物体 用来控制激活状态
    public GameObject roadAreaOBJ;  //道路预览面
    public int countPoints = 12; //绘制线的个数
    public byte road_type; //道路类型
    /// <summary>
    /// Slots 0..countPoints hold samples of Polyline_L, and slots from 13 hold Polyline_R. At the
    /// default countPoints of 12 the list needs 26 entries.
    /// </summary>
    public List<Transform> AllControlPoint = new List<Transform>();
    public Material road_material_0; //车外材质
    public Material road_material_1; //车内材质
    private SkinnedMeshRenderer road_MR;




    void Start()
    {
        lineRenderer_L.positionCount = countPoints;
        lineRenderer_R.positionCount = countPoints;

        road_MR = roadAreaOBJ.GetComponent<SkinnedMeshRenderer>();
    }

    private void OnEnable()
    {
        road_MR = roadAreaOBJ.GetComponent<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// 调用物体更新车道线方法
    /// </summary>
    /// <param name="roadType"></param>
    /// <param name="Polyline_L"></param>
    /// <param name="Polyline_R"></param>
    public void UpdateDrawLane(byte roadType, tos_polyline_seg_t Polyline_L, tos_polyline_seg_t Polyline_R)
    {
        //1.判断道路类型
        road_type = roadType;
        // Types 0 and 1 choose a surface material. Any higher type hides the surface.
        if (roadType < 2)
        {
            ChangeRoadColor(roadType);
            roadAreaOBJ.SetActive(true);
        }
        else
        {
            roadAreaOBJ.SetActive(false);
        }

        //2.1.判断是否激活车道线
        if (Polyline_L.valid == 1)
        {
            //激活车道线
            if (!laneLineParentObJ_L.activeInHierarchy)
            {
                laneLineParentObJ_L.SetActive(true);
                laneLineParentObJ_R.SetActive(true);
            }
            // Only Polyline_L.valid decides whether both lines are drawn. countPoints intervals
            // give countPoints + 1 samples, so both ends are included.
            lineRenderer_L.positionCount = countPoints + 1;
            lineRenderer_R.positionCount = countPoints + 1;
            //2.2.获取每段区间的顶点
            for (int i = 0; i <= countPoints; i++)
            {
                // The sample x moves linearly from start_x_m to end_x_m, and y = c0 + c1·x + c2·x²
                // + c3·x³. Example: start 0, end 24 and countPoints 12 give steps of 2, so i = 3
                // samples x = 6.
                float step_x_L = (Polyline_L.end_x_m - Polyline_L.start_x_m) / countPoints * (i) + Polyline_L.start_x_m;
                float x_L_y = Polyline_L.coef_0 + Polyline_L.coef_1 * step_x_L + Polyline_L.coef_2 * step_x_L * step_x_L + Polyline_L.coef_3 * step_x_L * step_x_L * step_x_L;
                float step_x_R = (Polyline_R.end_x_m - Polyline_R.start_x_m) / countPoints * (i) + Polyline_R.start_x_m;
                float x_R_y = Polyline_R.coef_0 + Polyline_R.coef_1 * step_x_R + Polyline_R.coef_2 * step_x_R * step_x_R + Polyline_R.coef_3 * step_x_R * step_x_R * step_x_R;

                // Samples are mirrored into scene space as (-x, 0.1, -y). The left polyline goes
                // to lineRenderer_R and the right one to lineRenderer_L.
                lineRenderer_R.SetPosition(i, new Vector3(-step_x_L, 0.1f, -x_L_y));
                AllControlPoint[i].position = new Vector3(-step_x_L, 0.1f, -x_L_y);

                lineRenderer_L.SetPosition(i, new Vector3(-step_x_R, 0.1f, -x_R_y));
                AllControlPoint[i + 13].position = new Vector3(-step_x_R, 0.1f, -x_R_y);
            }
        }
        else
        {
            //关闭车道线
            if (laneLineParentObJ_L.activeInHierarchy)
            {
                laneLineParentObJ_L.SetActive(false);
                laneLineParentObJ_R.SetActive(false);
            }
            // An invalid segment also hides the surface, even for road types 0 and 1.
            roadAreaOBJ.SetActive(false);
        }
    }

    /// <summary>
    /// 重置车道线状态
    /// </summary>
    public void OnInitRest()
    {
        roadAreaOBJ.SetActive(false);
        for (int i = 0; i < AllControlPoint.Count; i++)
        {
            AllControlPoint[i].position = Vector3.zero;
        }
    }

    /// <summary>
    /// 变更路面颜色
    /// </summary>
    /// <param name="type"></param>
    void ChangeRoadColor(byte type)
    { 
        switch (type)
        {
            case 0:
                road_MR.material = road_material_0;
                break;
            case 1:
                road_MR.material= road_material_1;
                break;
        }
    }
}
