/*
 * Draws free-space obstacles from ManageData._spaceObstacles as pooled box and polygon objects,
 * refreshed in a coroutine every _RequestintervalTime seconds. Open and close handlers registered
 * with SingletonManager start or stop that coroutine and subscribe to or unsubscribe from the
 * obstacle-frame topic. Each InstantiateObjectPool call adds one box and one polygon, so the two
 * pools grow together and obstacle i uses index i in both. templenght records the highest count
 * drawn, so HideObstacles can deactivate leftovers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FreeSpace_obstacles : MonoBehaviour
{
    /// <summary>
    /// Created once in Start and reused. A reopen after StopCoroutine therefore continues the same
    /// loop rather than repeating the first wait and pool setup.
    /// </summary>
    System.Collections.IEnumerator enumerator;


    //所有障碍物运用对象池
    List<Freespaceobstacle_Property> tempAllObstacles = new List<Freespaceobstacle_Property>();
    List<Vector3> ObstaclesVEall = new List<Vector3>();
    List<FreeSpaceObstaclePoly_Property> tempAllPoly = new List<FreeSpaceObstaclePoly_Property>();
    List<Vector3> ObstaclesPolys = new List<Vector3>();

    [Header("box障碍物")]
    public GameObject freespaceobstacle;
    public Transform obstacleParentOBJ;
    /// <summary>
    /// This frame's obstacle count, clamped.
    /// </summary>
    int Obstacleslenght;
    /// <summary>
    /// The largest count drawn so far; it never decreases.
    /// </summary>
    int templenght = 0;
    [Header("多边形障碍物")]
    public GameObject obstaclePoly;
    public Transform obstaclePolyParentObj;
    [Header("mat")]
    public Material osd_mat;
    public Material osd_mat_outline;
    private void Start()
    {
        enumerator = Feature_DrawFreespaceObstacles();

        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenFreeSpace_Obstacles);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseFreeSpace_Obstacles);

        //开启GPU 实例化
        osd_mat.enableInstancing = true;
        osd_mat_outline.enableInstancing = true;
    }

    private void OpenFreeSpace_Obstacles()
    {
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        // Subscribes here; Close sends the matching unsub topic.
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.sub_S2C_ResponseFramesFreeSpaceObstacles);

        Debug.Log("开始绘制freespace障碍物box");
    }

    void CloseFreeSpace_Obstacles()
    {
        StopCoroutine(enumerator);
        // Deactivates every pooled pair below templenght.
        HideObstacles(0);
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.unsub_S2C_ResponseFramesFreeSpaceObstacles);
        Debug.Log("关闭绘制freespace障碍物box");
    }

    #region 绘制可行驶
    //实例化对象池
    private void InstantiateObjectPool()
    {
        //矩形障碍物
        var fobstacle = Instantiate(freespaceobstacle, obstacleParentOBJ);
        fobstacle.SetActive(false);
        tempAllObstacles.Add(fobstacle.GetComponent<Freespaceobstacle_Property>());
        //多边形障碍物
        var osp = Instantiate(obstaclePoly, obstaclePolyParentObj);
        // sharedMaterials hands back an array that must be assigned back for the change to apply.
        // Slots 0 and 1 get the fill and outline materials, so the prefab renderer needs at least
        // two slots.
        Material[] polyMats = osp.GetComponent<FreeSpaceObstaclePoly_Property>().meshOBj.GetComponent<Renderer>().sharedMaterials;
        polyMats[0] = osd_mat;
        polyMats[1] = osd_mat_outline;
        osp.GetComponent<FreeSpaceObstaclePoly_Property>().meshOBj.GetComponent<Renderer>().sharedMaterials = polyMats;
        osp.SetActive(false);
        tempAllPoly.Add(osp.GetComponent<FreeSpaceObstaclePoly_Property>());
    }

    System.Collections.IEnumerator Feature_DrawFreespaceObstacles()
    {
        DataSpace.coord[] points = new DataSpace.coord[8];

        Vector3 midPoi = new Vector3();
        int iCountourNum = 0;
        int id = 0;
        Vector3 tempVec = new Vector3();
        Vector3 obstacleCenter = new Vector3();
        Vector3 tempVec2 = new Vector3();
        DataSpace.FreeSpaceObstacles boxObstacle = new DataSpace.FreeSpaceObstacles();

        // The first run waits one second, then, if the box parent has no children yet, makes 100
        // boxes and 100 polygons.
        yield return new WaitForSeconds(1);
        //初始化对象池
        if (obstacleParentOBJ.childCount == 0)
        {
            for (int i = 0; i < 100; i++)
            {
                InstantiateObjectPool();
            }
        }

        for (; ; )
        {
            yield return new WaitForSeconds(Singleton<ManageData>.instance._RequestintervalTime);

            boxObstacle = Singleton<ManageData>.instance._spaceObstacles;
            Obstacleslenght = Mathf.Min(boxObstacle.ObstacleNum, 192); // Objs holds at most 192

            // If the count grew, templenght rises and the new slots are drawn below. If not, every
            // slot from the new count up to templenght is hidden, e.g. a high of 8 and a count of
            // 3 hides indices 3 to 7.
            if (templenght < Obstacleslenght)
            {
                templenght = Obstacleslenght;
            }
            else
            {
                HideObstacles(Obstacleslenght);
            }

            //障碍物对象池不足时扩充
            if (Obstacleslenght < 200 && Obstacleslenght > tempAllPoly.Count)
            {
                for (int j = 0, poolGap = Obstacleslenght - tempAllPoly.Count; j < poolGap; j++)
                {
                    InstantiateObjectPool();
                }
            }

            if (Singleton<ManageData>.instance.Is_DisPlay_FreeSpaceSOD)
            {
                if (!obstacleParentOBJ.gameObject.activeInHierarchy)
                {
                    obstacleParentOBJ.gameObject.SetActive(true);
                }

                if (Obstacleslenght > 0)
                {
                    for (int i = 0; i < Obstacleslenght; i++)
                    {
                        if (Singleton<ManageData>.instance.Is_obstacles_ShowBOX)
                        {
                            obstacleParentOBJ.gameObject.SetActive(true);
                            ObstaclesVEall.Clear();
                            // Corners are read in the order 5, 7, 6, 4, 1, 3, 2, 0 and mapped as
                            // (-X, Z, -Y), so the source Z becomes Unity's up axis.
                            // Freespaceobstacle_Property depends on this order for its heights and
                            // collider.
                            points = boxObstacle.Objs[i].fPos;
                            tempVec = new Vector3(-1 * points[5].X, points[5].Z, -1 * points[5].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[7].X, points[7].Z, -1 * points[7].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[6].X, points[6].Z, -1 * points[6].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[4].X, points[4].Z, -1 * points[4].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[1].X, points[1].Z, -1 * points[1].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[3].X, points[3].Z, -1 * points[3].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[2].X, points[2].Z, -1 * points[2].Y);
                            ObstaclesVEall.Add(tempVec);
                            tempVec = new Vector3(-1 * points[0].X, points[0].Z, -1 * points[0].Y);
                            ObstaclesVEall.Add(tempVec);

                            // The mean of list entries 4 to 7, which are source corners 1, 3, 2
                            // and 0.
                            obstacleCenter =
                                (ObstaclesVEall[4] + ObstaclesVEall[5] + ObstaclesVEall[6] + ObstaclesVEall[7]) / 4;

                            tempAllObstacles[i].ShowObstacleBox(ObstaclesVEall, obstacleCenter,boxObstacle.Objs[i].id);
                            tempAllObstacles[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            // While boxes are switched off, hiding their parent keeps every pooled
                            // box invisible without touching each one.
                            obstacleParentOBJ.gameObject.SetActive(false);
                        }

                        if (Singleton<ManageData>.instance.Is_obstacles_ShowPoly)
                        {
                            obstaclePolyParentObj.gameObject.SetActive(true);
                            ObstaclesPolys.Clear();
                            midPoi = Vector3.zero;
                            iCountourNum = boxObstacle.Objs[i].iTotalCountourNum;
                            id= boxObstacle.Objs[i].id;
                            // Contours of two or fewer points are skipped. The center is the plain
                            // average, e.g. (0,0,0), (2,0,0), (2,0,2) and (0,0,2) give (1,0,1).
                            if (iCountourNum > 2)
                            {
                                for (int j = 0; j < iCountourNum; j++)
                                {
                                    tempVec2 = new Vector3(-1 * boxObstacle.Objs[i].fBoxCountour[j].X,
                                        boxObstacle.Objs[i].fBoxCountour[j].Z,
                                        -1 * boxObstacle.Objs[i].fBoxCountour[j].Y);
                                    midPoi = midPoi + tempVec2;
                                    ObstaclesPolys.Add(tempVec2);
                                }

                                obstacleCenter = midPoi / iCountourNum;
                                // Uses the same index i as the box; the top-up above makes both
                                // pools at least Obstacleslenght long.
                                tempAllPoly[i].ShowfreespaceObstaclePoly(ObstaclesPolys, obstacleCenter, iCountourNum,id);
                            }
                        }
                        else
                        {
                            obstaclePolyParentObj.gameObject.SetActive(false);
                        }
                    }
                }

            }
            else
            {
                // With free-space display off, only the two parents are hidden, and the pooled
                // children keep their own active state.
                if (obstacleParentOBJ.gameObject.activeInHierarchy)
                {
                    obstacleParentOBJ.gameObject.SetActive(false);
                }

                if (obstaclePolyParentObj.gameObject.activeInHierarchy)
                {
                    obstaclePolyParentObj.gameObject.SetActive(false);
                }
            }
        }
    }

    private void HideObstacles(int startindex)
    {
        // Runs up to templenght rather than the current count, so every slot ever used from
        // startindex on is hidden. The null checks skip missing or destroyed entries.
        for (int i = startindex; i < templenght; i++)
        {
            if (tempAllObstacles[i] != null)
            {
                tempAllObstacles[i].gameObject.SetActive(false);
            }

            if (tempAllPoly[i] != null)
            {
                tempAllPoly[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion 
}
