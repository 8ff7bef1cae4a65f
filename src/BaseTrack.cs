/*
 * Draws the tracking boxes of one track type from a pool of prefab instances under
 * TrackingBoxParentObj. The type is chosen by an index into each frame's tboxlength and
 * AlltrackingBoxes. InitTrackBox must run first: it stores the index and creates the coroutine
 * enumerator that the open, close and switch methods start and stop. Each coroutine pass takes the
 * latest frame from ManageData, grows the pool when needed, hides slots beyond the current count,
 * and draws box i on pooled object i.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataSpace;
using UnityEngine;

public class BaseTrack : MonoBehaviour
{
    public GameObject TrackingBoxParentObj; //生成Obj的父节点
    public GameObject TrackingBoxPrefab;    //实例化的Obj Prefab
    private IEnumerator enumerator;         //协程更新Track


    private int boxlenght; //盒子的数量
    /// <summary>
    /// Largest box count seen so far; it never drops, so HideTrackingBoxBase covers every slot an
    /// earlier frame may have activated.
    /// </summary>
    private int tempboxlenght;
    /// <summary>
    /// Starts false, so the first SwitchBaseTrackBox call opens drawing.
    /// </summary>
    private bool isBaseDLL = false; //开启/关闭显示横滚角PitchRoll后的盒子
    [HideInInspector] private int index;        //-> 1: updateFeature_Detctbox 2: updateFeature_basedll_Detctbox

    /// <summary>
    /// 追踪框对象缓存池
    /// </summary>
    List<TrackingBoxProperty> tempAllTrackingBox = new List<TrackingBoxProperty>();

    void Start()
    {
    }

    public void InitTrackBox(int indexValue)
    {
        index = indexValue;
        enumerator = UpdateFeature_DrawTrackingboxBase(index); //indexValue:2 原始 indexValue:3 修型
    }


    //动态切换
    public void SwitchBaseTrackBox()
    {
        isBaseDLL = !isBaseDLL;
        if (isBaseDLL)
        {
            OpenBaseTrackingBox();
        }
        else
        {
            CloseBaseTrackingBox();
        }
    }

    //Switch用方法
    //------------------------------------
    public void OpenBaseTrackingBox()
    {
        // Stopping first keeps the same enumerator from running twice. Because it is one iterator
        // object, a restart resumes the loop instead of rebuilding the pool.
        if (enumerator != null) StopCoroutine(enumerator);
        StartCoroutine(enumerator);
        Debug.Log($"开始TrackingBox index :{(TrackTypes)index}");
    }

    public void CloseBaseTrackingBox()
    {
        StopCoroutine(enumerator);
        // Start index 0 hides every slot up to the high-water mark; the parent object's active
        // state is left unchanged.
        HideTrackingBoxBase(0);
        Debug.Log($"关闭TrackingBox index :{(TrackTypes)index}");
    }

    //------------------------------------

    //Obj生成/更新(预制件)->
    IEnumerator UpdateFeature_DrawTrackingboxBase(int index)
    {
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
            DataFrame dataFrame;
            lock (ManageData.instance._lookObject)
            {
                dataFrame = ManageData.instance._responseFramesData.dataFrame;
            }

            yield return new WaitForSeconds(ManageData.instance._RequestintervalTime);

            // When tboxlength is null the count from the previous pass is kept.
            if (dataFrame.tboxlength != null) boxlenght = dataFrame.tboxlength[index];
            if (index == (int)TrackTypes.GHOST) Debug.Log($"ghost:{boxlenght}");

            //生成MOdel列表
            if (boxlenght > tempAllTrackingBox.Count)
            {
                // For example, 50 pooled and 63 reported gives addlen 13, making 63; the pool
                // never shrinks.
                int addlen = boxlenght - tempAllTrackingBox.Count;
                for (int i = 0; i < addlen; i++)
                {
                    //生成Obj
                    GameObject spawnObj = Instantiate(TrackingBoxPrefab, TrackingBoxParentObj.transform);
                    tempAllTrackingBox.Add(spawnObj.GetComponent<TrackingBoxProperty>());
                    spawnObj.SetActive(false);
                }
            }

            // Trace: counts 5 then 3; the first pass raises the mark to 5, and the second hides
            // slots 3 and 4.
            if (tempboxlenght < boxlenght)
            {
                tempboxlenght = boxlenght;
            }
            else
            {
                HideTrackingBoxBase(boxlenght);
            }

            if (boxlenght > 0)
            {
                if (!TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(true);
                }

                for (int i = 0; i < boxlenght; i++)
                {
                    // A box with a NaN value is hidden and counted in _NaNErrorCount; its slot
                    // keeps its position, so later indices still line up.
                    if (dataFrame.AlltrackingBoxes[index].trackingBoxes[i].AnyFloatIsNaN())
                    {
                        tempAllTrackingBox[i].gameObject.SetActive(false);
                        ManageData.instance._NaNErrorCount++;
                        continue;
                    }

                    tempAllTrackingBox[i].gameObject.SetActive(true);
                    tempAllTrackingBox[i].DrawTrackBox(dataFrame.AlltrackingBoxes[index].trackingBoxes[i]);
                }
            }
            else
            {
                if (TrackingBoxParentObj.activeInHierarchy)
                {
                    TrackingBoxParentObj.SetActive(false);
                }
            }
        }
    }
    //Obj生成/更新(预制件)->

    private void HideTrackingBoxBase(int startIndex)
    {
        for (int i = startIndex; i < tempboxlenght; i++)
        {
            tempAllTrackingBox[i].gameObject.SetActive(false);
        }
    }

    void CloseDrawTrackingBase()
    {
        if (TrackingBoxParentObj.activeInHierarchy)
        {
            TrackingBoxParentObj.SetActive(false);
        }
    }
}
