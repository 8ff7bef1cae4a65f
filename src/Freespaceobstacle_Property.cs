/*
 * Places one pooled obstacle box from eight corner points. It stores the id and the top and bottom
 * heights, moves the eight corner transforms and the box object, and picks a material by center
 * height. It then fits a separate collider box to the corners.
 */
using System.Collections.Generic;
using UnityEngine;

public class Freespaceobstacle_Property : MonoBehaviour
{
    public List<Transform> aLLBoxPoint = new List<Transform>();
    public GameObject BoxOBj;
    public SkinnedMeshRenderer BoxsubObj;
    [Header("collider box")]
    public Transform colliderBox;
    private float L, W, H;
    private float angle;
    public int obstacleBoxID;

    public float topZ;
    public float bottomZ;
    private void Start()
    {

    }

    /// <summary>
    /// 显示障碍物 8个点 & 中间点中心
    /// </summary>
    public void ShowObstacleBox(List<Vector3> VE3S, Vector3 center,int id)
    {
        this.obstacleBoxID = id;

        topZ = VE3S[0].y;
        bottomZ = VE3S[4].y;

        BoxOBj.transform.position = center;

        for (int i = 0; i < 8; i++)
        {
            aLLBoxPoint[i].position = VE3S[i];
        }

        // Centers higher than 2.75 take obstaclesObj_mat2, all others obstaclesObj_mat1.
        if (center.y > 2.75f)
        {
            BoxsubObj.material = SingletonMonoBehaviour<ManagerTrackingBoxMat>.Instance.obstaclesObj_mat2;
        }
        else
        {
            BoxsubObj.material = SingletonMonoBehaviour<ManagerTrackingBoxMat>.Instance.obstaclesObj_mat1;
        }


        if (Singleton<ManageData>.instance.Is_obstacles_ShowBOX == false)
        {
            return;
        }
        //创建障碍物碰撞体
        UpdateColliderBox(VE3S);

    }

    private void UpdateColliderBox(List<Vector3> VE3S)
    {
        //碰撞体更新
        colliderBox.transform.position = (VE3S[0] + VE3S[6]) / 2;
        L = Vector3.Distance(VE3S[0], VE3S[1]);
        W = Vector3.Distance(VE3S[1], VE3S[2]);
        H = Vector3.Distance(VE3S[0], VE3S[4]);
        colliderBox.transform.localScale = new Vector3(L, H, W);
        angle = Mathf.Atan2(VE3S[1].z - VE3S[2].z, VE3S[1].x - VE3S[2].x) * 180 / Mathf.PI;
        colliderBox.localEulerAngles = new Vector3(0, -1 * (angle + 90), 0);
    }


}
