/*
 * Draws lane lines from shared road data by reusing a fixed pool of 64 prefab instances. Opening
 * the feature subscribes to the data topic, starts the DrawLaneLine coroutine and requests
 * tracking boxes; closing reverses this and hides the lane parent. Each pass copies every lane of
 * every road segment into consecutive pool slots. It then hides slots left over from a larger
 * earlier pass and asks FeatureLanes_TOS_SOD to redraw its obstacle polygon.
 */
using DataSpace;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeatureLanes : MonoBehaviour
{
    [Header("Laneline ParentObj")]
    public Transform lanelineParentOBJ;
    public GameObject lanelinePrefab;
    int count;
    int lanlineIndex;
    int templanlineIndex;

    List<LaneProperty> alllaneProperties = new List<LaneProperty>();
    IEnumerator enumerator;

    void Start()
    {
        // One enumerator is kept so Open and Close can stop and restart it. A stopped enumerator
        // resumes after its last yield when restarted, so the pool setup and the first half-second
        // wait happen only once.
        enumerator = DrawLaneLine();
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenFeatureLaneline);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseFeatureLaneline);
    }

    void OpenFeatureLaneline()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.sub_S2C_TosOutputData);
        // Stopping before starting keeps a repeated open from running the same enumerator twice.
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        Debug.Log("start laneline");
        //一起请求检测框
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("OpenTrackingBox_Tos");
    }
    void CloseFeatureLaneline()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.unsub_S2C_TosOutputData);
        StopCoroutine(enumerator);
        if (lanelineParentOBJ.gameObject.activeInHierarchy)
        {
            lanelineParentOBJ.gameObject.SetActive(false);
        }
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseTOS_SOD");
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("CloseTrackingBox_Tos");
    }


    /// <summary>
    /// 生成预设的车道线，后续创建可循环使用
    /// </summary>
    void initLanelinePool()
    {
        // Creation is skipped when the parent already has children, so the pool and
        // alllaneProperties are filled at most once.
        if (lanelineParentOBJ.childCount == 0)
        {
            for (int i = 0; i < 64; i++)
            {
                GameObject _go = Instantiate(lanelinePrefab, lanelineParentOBJ);
                _go.SetActive(false);
                alllaneProperties.Add(_go.GetComponent<LaneProperty>());
            }
        }
    }

    IEnumerator DrawLaneLine()
    {
        initLanelinePool();
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            yield return new WaitForSeconds(Singleton<ManageData>.instance._RequestintervalTime);
            // templanlineIndex holds the highest slot used so far and only grows.
            if (templanlineIndex < lanlineIndex)
            {
                templanlineIndex = lanlineIndex;
            }
            var road = Singleton<ManageData>.instance._all_RoadData._tos_Parallel_Road_T;
            count = road.seg_num;//路segments
            if (count > 0)
            {
                if (!lanelineParentOBJ.gameObject.activeInHierarchy)
                {
                    lanelineParentOBJ.gameObject.SetActive(true);
                }
                // Starts at -1 so the first lane lands in slot 0.
                lanlineIndex = -1;
                tos_parallel_roadseg_t roadSegment;
                int segcount;
                for (int i = 0; i < count; i++)
                {
                    roadSegment = road.road_segs[i];// 道路团块
                    segcount = roadSegment.lane_num;
                    if (segcount > 0)
                    {
                        for (int j = 0; j < segcount; j++)
                        {
                            lanlineIndex++;
                            alllaneProperties[lanlineIndex].UpdateDrawLane(roadSegment.lanes[j].road_type, roadSegment.lanes[j].lbdr, roadSegment.lanes[j].rbdr);
                            alllaneProperties[lanlineIndex].gameObject.SetActive(true);
                        }
                    }
                }
                // Example: one pass fills slots 0 to 4 and the next fills 0 to 2, so slots 3
                // onward are hidden.
                if (templanlineIndex > lanlineIndex)
                {
                    HideLaneline(lanlineIndex + 1);
                }
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ShowUpdateTOS_SOD");
            }
            else
            {
                // With no segments every pooled lane is hidden, though the parent stays active.
                HideLaneline(0);
            }
        }
    }

    void HideLaneline(int index)
    {
        for (int i = index; i < 64; i++)
        {
            alllaneProperties[i].gameObject.SetActive(false);
        }
    }
}
