/*
 * Draws the boxes of slot 0 by position, box i on pooled object i, from a pool under
 * TrackingBoxParentObj. Open and close handlers attached to SingletonManager start the coroutine,
 * or stop it and hide the pooled boxes. Each pass waits one request interval, fires the static
 * OnCallBackTrackingBox event and reads the latest frame under ManageData's lock. It then
 * publishes the count to radarTrackCount, grows the pool, hides slots beyond the count and draws
 * the rest, skipping boxes with NaN values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataSpace;
using UnityEngine;

public class Feature_TrackingBox : MonoBehaviour
{
    public GameObject TrackingBoxParentObj; //生成Obj的父节点
    public GameObject TrackingBoxPrefab;    //实例化的Obj Prefab

    private IEnumerator enumerator;         //协程更新Track

    /// <summary>
    /// 追踪框对象缓存池
    /// </summary>
    List<TrackingBoxProperty> tempAllTrackingBox = new List<TrackingBoxProperty>();

    private int boxlenght; //盒子的数量
    /// <summary>
    /// Largest count seen so far; it never drops and bounds HideTrackingBoxObj.
    /// </summary>
    private int tempboxlenght;

    // 定义一个委托
    public delegate void CallBackTrackingBox();

    // 定义一个事件
    public static event CallBackTrackingBox OnCallBackTrackingBox;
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
        Debug.Log("Start TrackingBox");
    }

    void CloseTrackingBox()
    {
        StopCoroutine(enumerator);
        HideTrackingBoxObj(0);
        Debug.Log("Close TrackingBox");
    }

    IEnumerator Feature_DrawTrackingbox()
    {
        // Reset when the coroutine first runs; a restart resumes inside the loop and skips this.
        ManageData.instance.radarTrackCount = 0;
        DataFrame dataFrame = default;
        
        //构建Obj预制件
        if (TrackingBoxParentObj.transform.childCount == 0)
        {
            for (int i = 0; i < 50; i++)
            {
                //生成Obj
                GameObject spawnObj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                tempAllTrackingBox.Add(spawnObj.GetComponent<TrackingBoxProperty>());
                spawnObj.SetActive(false);
            }
        }

        //收到数据后更新Obj
        while (true)
        {
            yield return new WaitForSeconds(ManageData.instance._RequestintervalTime);

            //测试点...
            OnCallBackTrackingBox?.Invoke();

            lock (ManageData.instance._lookObject)
            {
                dataFrame = ManageData.instance._responseFramesData.dataFrame;
            }

            // A null tboxlength keeps the previous count, which is still republished below.
            if (dataFrame.tboxlength != null) boxlenght = dataFrame.tboxlength[0]; //0:默认激光雷达追踪框数据
            ManageData.instance.radarTrackCount = boxlenght;

            //生成MOdel列表
            if (boxlenght > tempAllTrackingBox.Count)
            {
                // For example, 50 pooled and 58 reported adds 8.
                int addlen = boxlenght - tempAllTrackingBox.Count;
                for (int i = 0; i < addlen; i++)
                {
                    //生成Obj
                    GameObject spawnObj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                    tempAllTrackingBox.Add(spawnObj.GetComponent<TrackingBoxProperty>());
                    spawnObj.SetActive(false);
                }
            }

            // Trace: counts 4 then 2; the first pass raises the mark to 4, and the second hides
            // slots 2 and 3.
            if (tempboxlenght < boxlenght)
            {
                tempboxlenght = boxlenght;
            }
            else
            {
                HideTrackingBoxObj(boxlenght);
            }

            if (boxlenght > 0)
            {
                if (!TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(true);
                }

                for (int i = 0; i < boxlenght; i++)
                {
                    // A NaN box is hidden and counted in _NaNErrorCount, leaving its slot empty.
                    if (dataFrame.AlltrackingBoxes[0].trackingBoxes[i].AnyFloatIsNaN())
                    {
                        tempAllTrackingBox[i].gameObject.SetActive(false);
                        ManageData.instance._NaNErrorCount++;
                        continue;
                    }

                    tempAllTrackingBox[i].DrawTrackBox(dataFrame.AlltrackingBoxes[0].trackingBoxes[i]);
                    tempAllTrackingBox[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // With zero boxes the slots were already hidden above; the parent is deactivated
                // too.
                if (TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(false);
                }
            }
        }
    }

    //------------------------------
    private void HideTrackingBoxObj(int startindex)
    {
        // The mark is never reset, so each call walks up to the largest count ever seen.
        for (int i = startindex; i < tempboxlenght; i++)
        {
            tempAllTrackingBox[i].gameObject.SetActive(false);
        }
    }

}
