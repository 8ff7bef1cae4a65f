/*
 * Keeps a pool of tracking-box objects in step with the tracked-box list held by ManageData,
 * redrawing them on a timer. Start creates the drawing coroutine and registers OpenTrackingBox_Tos
 * and CloseTrackingBox_Tos with SingletonManager. On its first run the coroutine adds 10 boxes if
 * the parent has no children. Each tick it then reads the box list, grows the pool to the reported
 * length, and hands each entry to its Tos_TrackProperty. Boxes beyond the current length are
 * hidden.
 */
using DataSpace;
using LitJson;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Feature_TOS_TrackBox : MonoBehaviour
{
    public GameObject tos_TrackingBoxParentObj;
    public GameObject tos_TrackingBoxPrefab;
    IEnumerator enumerator;
    /// <summary>
    /// boxlenght is this tick's reported length. tempboxlenght is the largest length drawn so far
    /// and serves as the upper bound when hiding.
    /// </summary>
    private int boxlenght; //长度
    private int tempboxlenght; //临时的长度
    // 临时存储所有的追踪框类型
    private List<Tos_TrackProperty> tempAllTrackingBox=new List<Tos_TrackProperty>();

    void Start()
    {
        enumerator = Feature_DrawTrackingbox_Tos(); 
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenTrackingBox_Tos); //执行物体追踪框的方法
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseTrackingBox_Tos);
    }

    /// <summary>
    /// 开启物体追踪
    /// </summary>
    private void OpenTrackingBox_Tos()
    {

        if (enumerator != null)
        {
            StopCoroutine(enumerator);
        }
        StartCoroutine(enumerator);
        Debug.Log("Start Tos TrackingBox");
    }

    /// <summary>
    /// 关闭物体追踪
    /// </summary>
    private void CloseTrackingBox_Tos()
    {
        StopCoroutine(enumerator);
        // Starting at 0 hides every box up to the high-water mark.
        HideTrackingBoxObj_Tos(0);
        Debug.Log("Close Tos TrackingBox");
    }

    /// <summary>
    /// 绘制物体追踪
    /// </summary>
    /// <returns></returns>
    IEnumerator Feature_DrawTrackingbox_Tos()
    {
        TrackingBoxes_type_t trackingBoxes = new TrackingBoxes_type_t();

        //预先生成追踪框
        if (tos_TrackingBoxParentObj.transform.childCount == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                GameObject box = Instantiate(tos_TrackingBoxPrefab, tos_TrackingBoxParentObj.transform);
                tempAllTrackingBox.Add(box.GetComponent<Tos_TrackProperty>());
                box.SetActive(false);
            }
        }

        while (true)
        {
            yield return new WaitForSeconds(Singleton<ManageData>.instance._RequestintervalTime);

            // The box data is read under the shared _lookObject lock. This keeps the read from
            // overlapping other code that holds the same lock.
            lock (Singleton<ManageData>.instance._lookObject)
            {
                trackingBoxes = Singleton<ManageData>.instance._all_RoadData.trackBoxs;
            }
            boxlenght = trackingBoxes.tboxlength;

            //对比临时列表和从数据中获取的数据，判断是否有新增的长度
            if (boxlenght > tempAllTrackingBox.Count)
            {
                //存入列表的值
                int differenceCount = boxlenght - tempAllTrackingBox.Count;
                // Example: a pool of 10 and a reported length of 13 adds 3 inactive boxes. The
                // pool never shrinks.
                for (int i = 0; i < differenceCount; i++)
                {
                    GameObject newBox = Instantiate(tos_TrackingBoxPrefab, tos_TrackingBoxParentObj.transform);
                    tempAllTrackingBox.Add(newBox.GetComponent<Tos_TrackProperty>());
                    newBox.SetActive(false);
                }
            }

            //隐藏隐藏较多的物体
            if (tempboxlenght < boxlenght) //上一次的长度小于本次的长度
            {
                tempboxlenght = boxlenght;
            }
            else //上一次的长度大于或等于于本次的长度
            {
                // If the length did not grow, boxes from the new length up to the mark are hidden.
                // For example, mark 8 and length 5 hides boxes 5, 6 and 7, and the mark stays 8.
                HideTrackingBoxObj_Tos(boxlenght);
            }

            // A length of 0 deactivates the whole parent instead of each box.
            if (boxlenght > 0)
            {
                if (!tos_TrackingBoxParentObj.activeInHierarchy)
                {
                    tos_TrackingBoxParentObj.SetActive(true);
                }

                for (int i = 0; i < boxlenght; i++)
                {
                    // 绘制对象
                    tempAllTrackingBox[i].DrawTrackBox(trackingBoxes.trackingBoxes[i]);
                    tempAllTrackingBox[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (tos_TrackingBoxParentObj.activeInHierarchy)
                {
                    tos_TrackingBoxParentObj.SetActive(false);

                }
            }
        }

    }

    private void HideTrackingBoxObj_Tos(int startindex)
    {
        // The bound is the high-water mark, not the pool size, because boxes above the mark were
        // never activated.
        for (int i = startindex; i < tempboxlenght; i++)
        {
            tempAllTrackingBox[i].gameObject.SetActive(false);
        }
    }
}
