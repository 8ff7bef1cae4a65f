/*
 * Draws the boxes of slot 0 so that each object ID stays on the same pooled GameObject across
 * frames. Open and close handlers attached to SingletonManager start the coroutine, or stop it and
 * hide the parent. Each pass reads the latest frame under ManageData's lock and publishes the
 * count to radarTrackCount. It then redraws the entry already holding a box's ID, or else claims
 * the first unused entry. Finally it releases used entries whose ID is absent from the frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataSpace;
using UnityEngine;

/// <summary>
/// A free entry has objID -1 and isUsed false.
/// </summary>
public class GameObjectInfo
{
    public int objID;
    public GameObject trackGameObject;
    public bool isUsed;
}
public class Feature_TrackIngBoxID : MonoBehaviour
{
    public GameObject TrackingBoxParentObj; //生成Obj的父节点
    public GameObject TrackingBoxPrefab;    //实例化的Obj Prefab

    private IEnumerator enumerator;         //协程更新Track


    private int boxlenght; //盒子的数量

    // 定义一个委托
    public delegate void CallBackTrackingBox();

    // 定义一个事件
    public static event CallBackTrackingBox OnCallBackTrackingBox;
    
    /// <summary>
    /// Boxes of the current frame, kept for the release pass that follows the matching loop.
    /// </summary>
    [Header("TrackIngBox Cache")]
    private List<TrackingBox> trackingBoxinfo = new List<TrackingBox>();
    [SerializeField]
    private List<GameObjectInfo> gameObjectInfos = new List<GameObjectInfo>();
    // Start is called before the first frame update
    void Start()
    {
        enumerator = Feature_DrawTrackingbox();
        SingletonManager.Instance.AttachMethod(OpenTrackingBox);
        SingletonManager.Instance.AttachMethod(CloseTrackingBox);
    }

    void OpenTrackingBox()
    {
        if (enumerator != null) StopCoroutine(enumerator);
        StartCoroutine(enumerator);
        Debug.Log("Open TrackingBox");
    }

    void CloseTrackingBox()
    {
        StopCoroutine(enumerator);
        HideTrackingBoxObj();
        Debug.Log("Close TrackingBox");
    }

    IEnumerator Feature_DrawTrackingbox()
    {
        ManageData.instance.radarTrackCount = 0;
        GameObjectInfo sameIdInfo = new GameObjectInfo();
        GameObjectInfo freeinfo = new GameObjectInfo();
        
        //构建Obj预制件
        if (TrackingBoxParentObj.transform.childCount == 0)
        {
            // 20 entries are prebuilt only when the parent has no children.
            for (int i = 0; i < 20; i++)
            {
                //生成Obj
                GameObject spawnObj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                spawnObj.SetActive(false);
                gameObjectInfos.Add(new GameObjectInfo(){trackGameObject = spawnObj,objID = -1,isUsed = false});
            }
        }

        //收到数据后更新Obj
        while (true)
        {
            DataFrame dataFrame;
            yield return new WaitForSeconds(ManageData.instance._RequestintervalTime);

            lock (ManageData.instance._lookObject)
            {
                dataFrame = ManageData.instance._responseFramesData.dataFrame;
            }

            //测试点...
            OnCallBackTrackingBox?.Invoke();

            // OnCallBackTrackingBox has already fired this pass, so its handlers run before
            // radarTrackCount is updated. A null tboxlength keeps the previous count.
            if (dataFrame.tboxlength != null) boxlenght = dataFrame.tboxlength[0]; //0:默认激光雷达追踪框数据
            ManageData.instance.radarTrackCount = boxlenght;

            //生成MOdel列表
            if (boxlenght > gameObjectInfos.Count)
            {
                int addlen = boxlenght - gameObjectInfos.Count;
                for (int i = 0; i < addlen; i++)
                {
                    //生成Obj
                    GameObject spawnObj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                    spawnObj.SetActive(false);
                    gameObjectInfos.Add(new GameObjectInfo(){trackGameObject = spawnObj,objID = -1,isUsed = false});
                }
            }
            
            if (boxlenght > 0)
            {
                trackingBoxinfo.Clear();
                if (!TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(true);
                }

                for (int i = 0; i < boxlenght; i++)
                {
                    trackingBoxinfo.Add(dataFrame.AlltrackingBoxes[0].trackingBoxes[i]);
                    int objid = dataFrame.AlltrackingBoxes[0].trackingBoxes[i].ObjectId;
                    // Trace: entry A holds ID 7 and entry B is free; frame IDs 7 and 9 give ID 7
                    // redrawing A and ID 9 claiming B. An ID repeated in one frame draws onto the
                    // same entry twice, leaving the later box.
                    sameIdInfo = gameObjectInfos.FirstOrDefault(objinfo => objinfo.objID == objid);
                    if (sameIdInfo != null)
                    {
                        sameIdInfo.trackGameObject.GetComponent<TrackingBoxProperty>().DrawTrackBox(dataFrame.AlltrackingBoxes[0].trackingBoxes[i]);
                        sameIdInfo.trackGameObject.SetActive(true);
                        sameIdInfo.objID = objid;
                        sameIdInfo.isUsed = true;
                        continue;
                    }
                    freeinfo = gameObjectInfos.FirstOrDefault(objInfo => !objInfo.isUsed);
                    // With no free entry the box is skipped for this pass. Stale entries are
                    // released only after this loop, so 20 entries holding last frame's IDs leave
                    // no room for 20 new IDs.
                    if (freeinfo != null)
                    {
                        freeinfo.trackGameObject.GetComponent<TrackingBoxProperty>().DrawTrackBox(dataFrame.AlltrackingBoxes[0].trackingBoxes[i]);
                        freeinfo.trackGameObject.SetActive(true);
                        freeinfo.objID = objid;
                        freeinfo.isUsed = true;
                    }
                }
                
                for (int i = 0; i < gameObjectInfos.Count; i++)
                {
                    // Release puts the entry back in the free state so it can be claimed on the
                    // next pass.
                    if (gameObjectInfos[i].isUsed == true && trackingBoxinfo.Exists(info => info.ObjectId == gameObjectInfos[i].objID) == false)
                    {
                        gameObjectInfos[i].trackGameObject.SetActive(false);
                        gameObjectInfos[i].objID = -1;
                        gameObjectInfos[i].isUsed = false;
                    }
                }
            }
            else
            {
                // A zero count only hides the parent; entries keep their IDs and are released on
                // the next pass that has boxes.
                HideTrackingBoxObj();
            }
       }
    }

    private void HideTrackingBoxObj()
    {
        if (TrackingBoxParentObj.activeInHierarchy)
        {
            TrackingBoxParentObj.SetActive(false);
        }
    }

}
