/*
 * Holds material references assigned in the inspector and grouped under headers, and exposes them
 * through a singleton so other scripts can reach one shared set. Start turns on GPU instancing for
 * the laser and perception classification materials, the lidertype1 material and the laser car
 * materials. It does the same for the transparent car material, the first two obstacle materials,
 * the grid material and datatype 3 to 5. The radar car materials, the ghost materials,
 * obstaclesObj_mat3 and datatype 2, 6 and 7 keep whatever setting they were assigned with.
 */
using DataSpace;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ManagerTrackingBoxMat:SingletonMonoBehaviour<ManagerTrackingBoxMat>
{
    /// <summary>
    /// The six laser classification materials are indexed 0 to 5, matching the perception set
    /// below.
    /// </summary>
    [Header("材质管理-激光")]
    public Material ClassificationType_0;
    public Material ClassificationType_1;
    public Material ClassificationType_2;
    public Material ClassificationType_3;
    public Material ClassificationType_4;
    public Material ClassificationType_5;

    [Header("材质管理-雷达")]
    public Material ClassificationType_lidertype1;

    [Header("材质管理-感知")]
    public Material ClassificationType_dataType2_0;
    public Material ClassificationType_dataType2_1;
    public Material ClassificationType_dataType2_2;
    public Material ClassificationType_dataType2_3;
    public Material ClassificationType_dataType2_4;
    public Material ClassificationType_dataType2_5;

    [Header("材质管理器-激光汽车材质")] 
    public Material CarMaterial_1;
    public Material CarMaterial_2;
    public Material CarMaterial_3;


    [Header("材质管理器-雷达汽车材质")]
    public Material CarMatrader_1;
    public Material CarMatrader_2;
    public Material CarMatrader_3;

    [Header("汽车半透明材质")]
    public Material CarCommonTransparency;

    [Header("静态障碍物box框材质")]
    public Material obstaclesObj_mat1;
    public Material obstaclesObj_mat2;
    public Material obstaclesObj_mat3;

    [Header("网格材质")]
    public Material Grid_mat;

    [Header("datatype 2")]
    public Material datatype_2;

    [Header("感知-雷达 datatype 3")]
    public Material datatype_3;

    [Header("Ghost datatype 4")]
    public Material datatype_4;

    [Header("Ghost 4-0")]
    public Material ghost4_0_mat;
    public Material ghost4_12_mat;


    [Header("Debug datatype 5")]
    public Material datatype_5;

    [Header("datatype 6")]
    public Material datatype_6;


    [Header("datatype 7")]
    public Material datatype_7;
    // Start is called before the first frame update
    void Start()
    {
        // These are shared material assets, so each flag affects every renderer that uses that
        // material.
        ClassificationType_0.enableInstancing = true;
        ClassificationType_1.enableInstancing = true;
        ClassificationType_2.enableInstancing = true;
        ClassificationType_3.enableInstancing = true;
        ClassificationType_4.enableInstancing = true;
        ClassificationType_5.enableInstancing = true;

        ClassificationType_lidertype1.enableInstancing = true;

        ClassificationType_dataType2_0.enableInstancing = true;
        ClassificationType_dataType2_1.enableInstancing = true;
        ClassificationType_dataType2_2.enableInstancing = true;
        ClassificationType_dataType2_3.enableInstancing = true;
        ClassificationType_dataType2_4.enableInstancing = true;
        ClassificationType_dataType2_5.enableInstancing = true;

        CarMaterial_1.enableInstancing = true;
        CarMaterial_2.enableInstancing = true;
        CarMaterial_3.enableInstancing = true;

        CarCommonTransparency.enableInstancing = true;

        // Every material read in Start must be assigned. A missing one throws, and the flags after
        // it are never set.
        obstaclesObj_mat1.enableInstancing = true;
        obstaclesObj_mat2.enableInstancing = true;

        Grid_mat.enableInstancing = true;

        // datatype_2 sits between these but is not given instancing here.
        datatype_3.enableInstancing = true;

        datatype_4.enableInstancing = true;

        datatype_5.enableInstancing = true;
    }
}
