/*
 * Draws two guardrail lines and, optionally, a row of marker boxes for each rail, refreshed on a
 * timer from the shared ManageData store. Start creates the drawing coroutine, fills two pools of
 * 130 inactive markers and registers SwitchGuardBarLine with SingletonManager. Each call to
 * SwitchGuardBarLine flips the feature on or off, subscribing to or unsubscribing from the
 * guardrail topic and starting or stopping the coroutine. While running, the coroutine passes
 * guardrails[0] to lineRenderer_A and guardrails[1] to lineRenderer_B. DrawGuardBoxs then places
 * pooled markers and hides the surplus left over from an earlier, longer rail.
 */
using System.Collections.Generic;
using UnityEngine;
using DataSpace;
using System.Collections;
using LitJson;
using Newtonsoft.Json;

public class Feature_GuardBar : MonoBehaviour
{
    [Header("guardbar_A")]
    public GuardBarProperty lineRenderer_A;
    [Header("guardbar_B")]
    public GuardBarProperty lineRenderer_B;
    [Header("guard points")]
    public GameObject guardPerfabsOBJ;
    public int CountPoints = 30; //生成的绘制点数
    public Transform guardParentOBJ_0;
    public Transform guardParentOBJ_1;
    /// <summary>
    /// Marker pools for rail 0 and rail 1. Each gets 130 inactive instances once, under
    /// guardParentOBJ_0 and guardParentOBJ_1.
    /// </summary>
    private List<GameObject> guardAllOBJ_0= new List<GameObject>();
    private List<GameObject> guardAllOBJ_1 = new List<GameObject>();
    /// <summary>
    /// one_guardCount is this pass's point count for rail 0. one_tempguardCount is the largest
    /// count seen so far and marks how far markers may still be active. The two_ fields do the same
    /// for rail 1.
    /// </summary>
    private int one_guardCount;
    private int one_tempguardCount;
    private int two_guardCount;
    private int two_tempguardCount;

    /// <summary>
    /// Created once in Start. OpenGuardBarLine and CloseGuardBarLine start and stop this same
    /// enumerator instance.
    /// </summary>
    IEnumerator enumerator;

    /// <summary>
    /// Starts false, so the first switch turns the feature on.
    /// </summary>
    bool isGuardBarLine;
    void Start()
    {
        enumerator = Feature_DrawGuardBarLine();
        InitGuardObjectPool();
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(SwitchGuardBarLine);
    }

    /// <summary>
    /// 切换
    /// </summary>
    void SwitchGuardBarLine()
    {
        isGuardBarLine = !isGuardBarLine;

        // Turning on subscribes to the guardrail response topic, then starts the loop. Turning off
        // unsubscribes, then stops the loop and hides both lines.
        if (isGuardBarLine)
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.sub_S2C_ResponseGuardRails);
            OpenGuardBarLine();
        }
        else
        {
            MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.unsub_S2C_ResponseGuardRails);
            CloseGuardBarLine();
        }
    }

    /// <summary>
    /// 开启护栏线绘制
    /// </summary>
    private void OpenGuardBarLine()
    {
        // Stopping before starting keeps this enumerator from being driven by two coroutine runs
        // at once.
        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        Debug.Log("开始GuardBarLine");
    }

    /// <summary>
    /// 关闭护栏线绘制
    /// </summary>
    private void CloseGuardBarLine()
    {
        StopCoroutine(enumerator);
        HideGuardBarLine();
        Debug.Log("关闭GuardBarLine");
    }

    IEnumerator Feature_DrawGuardBarLine()
    {
        while (true)
        {
            // Waits one shared request interval before every redraw, so the first draw comes one
            // interval after opening.
            yield return new WaitForSeconds(Singleton<ManageData>.instance._RequestintervalTime);

            // Nothing is drawn until the guardrail list exists. The body then expects at least two
            // rails with at least 130 points each.
            if (Singleton<ManageData>.instance._guardRailList.guardrails!=null)
            {

            lineRenderer_A.gameObject.SetActive(true);
            lineRenderer_A.DrawGuardBarLine(Singleton<ManageData>.instance._guardRailList.guardrails[0]);
            lineRenderer_B.gameObject.SetActive(true);
            lineRenderer_B.DrawGuardBarLine(Singleton<ManageData>.instance._guardRailList.guardrails[1]);               
            DrawGuardBoxs();
            }
        }
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    private void InitGuardObjectPool()
    {
        // 130 matches the scan bound in DrawGuardBoxs, where each pooled marker stands for one
        // rail point.
        for (int i = 0; i < 130; i++)
        {
            GameObject obj = Instantiate(guardPerfabsOBJ, guardParentOBJ_0);
            obj.SetActive(false);
            guardAllOBJ_0.Add(obj);
        }

        for (int i = 0; i < 130; i++)
        {
            GameObject obj = Instantiate(guardPerfabsOBJ, guardParentOBJ_1);
            obj.SetActive(false);
            guardAllOBJ_1.Add(obj);
        }
    }

    /// <summary>
    /// 绘制guardbox
    /// </summary>
    private void DrawGuardBoxs()
    {
        // When the box flag is off, both pool parents are deactivated. This hides every marker
        // without changing the markers' own active states.
        if (Singleton<ManageData>.instance.Is_guardBar_Show_Box)
        {
            if (!guardParentOBJ_0.gameObject.activeInHierarchy)
            {
                guardParentOBJ_0.gameObject.SetActive(true);
            }
            if (!guardParentOBJ_1.gameObject.activeInHierarchy)
            {
                guardParentOBJ_1.gameObject.SetActive(true);
            }

            //1
            for (int i = 0; i < 130; i++)
            {
                // A point at (0,0) ends the rail data, so its index is the count of real points.
                // If the count grew, only the high-water mark rises. Otherwise markers from the
                // count up to the mark are hidden: mark 40 and a zero at index 25 hides markers
                // 25..39, and the mark stays 40. If all 130 points are nonzero, neither count
                // changes.
                if (Singleton<ManageData>.instance._guardRailList.guardrails[0].guardrailpnt[i].X == 0 && Singleton<ManageData>.instance._guardRailList.guardrails[0].guardrailpnt[i].Y == 0)
                {
                    one_guardCount = i;
                    if (one_tempguardCount < one_guardCount)
                    {
                        one_tempguardCount = one_guardCount;
                        break;
                    }
                    else
                    {
                        HideGuardBoxs(one_guardCount, one_tempguardCount, guardAllOBJ_0);
                        break;
                    }
                }

                // Rail coordinates are mirrored into scene space: world X is -X, world Z is -Y,
                // and markers sit at height 0.5.
                guardAllOBJ_0[i].transform.position = new Vector3(-1 * Singleton<ManageData>.instance._guardRailList.guardrails[0].guardrailpnt[i].X, 0.5f, -1 * Singleton<ManageData>.instance._guardRailList.guardrails[0].guardrailpnt[i].Y);
                guardAllOBJ_0[i].SetActive(true);
            }

            //2
            for (int j = 0; j < 130; j++)
            {
                // Same sentinel and hiding rule as rail 0, using the two_ counters and the second
                // pool.
                if (Singleton<ManageData>.instance._guardRailList.guardrails[1].guardrailpnt[j].X == 0 && Singleton<ManageData>.instance._guardRailList.guardrails[1].guardrailpnt[j].Y == 0)
                {
                    two_guardCount = j;
                    if (two_tempguardCount < two_guardCount)
                    {
                        two_tempguardCount = two_guardCount;
                        break;
                    }
                    else
                    {
                        HideGuardBoxs(two_guardCount, two_tempguardCount, guardAllOBJ_1);
                        break;
                    }
                }
                guardAllOBJ_1[j].transform.position = new Vector3(-1 * Singleton<ManageData>.instance._guardRailList.guardrails[1].guardrailpnt[j].X, 0.5f, -1 * Singleton<ManageData>.instance._guardRailList.guardrails[1].guardrailpnt[j].Y);
                guardAllOBJ_1[j].SetActive(true);
            }
        }
        else
        {
            if (guardParentOBJ_0.gameObject.activeInHierarchy)
            {
                guardParentOBJ_0.gameObject.SetActive(false);
            }
            if (guardParentOBJ_1.gameObject.activeInHierarchy)
            {
                guardParentOBJ_1.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="index"></param>
    /// <param name="end"></param>
    /// <param name="objects"></param>
    private void HideGuardBoxs(int index,int end,List<GameObject> objects)
    {
        // Deactivates objects[index] through objects[end - 1]. Does nothing when index >= end.
        for (int i = index; i < end; i++)
        {
            objects[i].SetActive(false);
        }
    }

    private void HideGuardBarLine()
    {
        lineRenderer_A.gameObject.SetActive(false);
        lineRenderer_B.gameObject.SetActive(false);
    }

}
