/*
 * Turns the shared free-space obstacle contour into a polygon shown by a
 * FreeSpaceObstaclePoly_Property. The polygon is hidden when the contour has fewer than two points
 * or its coordinate type is below kSodLeadingLanes. FeatureLanes calls ShowUpdateTOS_SOD by name
 * after each lane update, and CloseTOS_SOD when lanes are closed.
 */
using DataSpace;
using System.Collections.Generic;
using UnityEngine;

public class FeatureLanes_TOS_SOD : MonoBehaviour
{
    public FreeSpaceObstaclePoly_Property gameObjectTOS_SOD;
    List<Vector3> ObstaclesPolys = new List<Vector3>();
    Vector3 polyve3;
    Vector3 _center;
    int polyNum;
    DataSpace.tos_FreeSpaceObstacleData _tos_FreeSpaceObstacleData; void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(ShowUpdateTOS_SOD);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseTOS_SOD);
    }

    void ShowUpdateTOS_SOD()
    {
        _tos_FreeSpaceObstacleData = Singleton<ManageData>.instance._all_RoadData.sodObstacle;
        polyNum = _tos_FreeSpaceObstacleData.iTotalCountourNum;
        if (polyNum < 2 || _tos_FreeSpaceObstacleData.cdl_type < CoordinateSystemTypeTOS.kSodLeadingLanes)
        {
            gameObjectTOS_SOD.gameObject.SetActive(false);
            return;
        }
        ObstaclesPolys.Clear();
        _center = Vector3.zero;
        for (int i = 0; i < polyNum; i++)
        {
            // Maps data axes to scene axes as (x, y, z) to (-x, z, -y). For example, (1, 2, 0) and
            // (3, 4, 0) become (-1, 0, -2) and (-3, 0, -4), whose mean centre is (-2, 0, -3).
            polyve3 = new Vector3(-1f * _tos_FreeSpaceObstacleData.fBoxCountour[i].X, _tos_FreeSpaceObstacleData.fBoxCountour[i].Z, -1f * _tos_FreeSpaceObstacleData.fBoxCountour[i].Y);
            _center += polyve3;
            ObstaclesPolys.Add(polyve3);
        }
        gameObjectTOS_SOD.ShowfreespaceObstaclePoly(ObstaclesPolys, _center / polyNum, polyNum, _tos_FreeSpaceObstacleData.id);
        gameObjectTOS_SOD.gameObject.SetActive(true);
    }


    void CloseTOS_SOD()
    {
        gameObjectTOS_SOD.gameObject.SetActive(false);
    }
}
