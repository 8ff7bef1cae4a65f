/*
 * Shows a text label for each tracking box of one track type, from a pool of prefab instances
 * under infoTrackParent. InitTrackBoxInfo sets the slot index, creates the coroutine enumerator
 * and prebuilds the pool; SwitchTrackingBoxInfo then alternates starting and stopping that
 * enumerator. Each pass reads the latest frame, grows the pool, hides labels past the current
 * count and places label i at box i's debug point.
 */
using System.Collections;
using System.Collections.Generic;
using DataSpace;
using UnityEngine;

public class BaseTrackInfo : MonoBehaviour
{
    /// <summary>
    /// 追踪框对象缓存池
    /// </summary>
    List<TrackInfoProperty> trackInfoProperties = new List<TrackInfoProperty>();

    /// <summary>
    /// Default slot, replaced by InitTrackBoxInfo.
    /// </summary>
    int index = 6;

    public Transform infoTrackParent;
    public GameObject textPrefabOBJ;

    int boxLenght;
    int tempBoxLenght;

    Vector3 worldVector3;

    IEnumerator enumerator;
    private bool isSwitch = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    public void InitTrackBoxInfo(int indexValue)
    {
        index = indexValue;
        enumerator = UpdateTrackInfo(index); //indexValue:4 原始 indexValue:5 修型
        InitPoolObject();
    }

    public void SwitchTrackingBoxInfo()
    {
        isSwitch = !isSwitch;
        if (isSwitch)
        {
            OpenTrackingBoxInfo();
        }
        else
        {
            CloseTrackingBoxInfo();
        }
    }

    //Switch用方法->
    void OpenTrackingBoxInfo()
    {
        if (enumerator != null) StopCoroutine(enumerator);
        StartCoroutine(enumerator);
    }

    void CloseTrackingBoxInfo()
    {
        StopCoroutine(enumerator);
        HideTrack2Dinfo(0);
    }
    //Switch用方法->

    

    /// <summary>
    /// TrackInfo信息打预制件池
    /// </summary>
    void InitPoolObject()
    {
        if (infoTrackParent.childCount == 0)
        {
            // 32 labels are prebuilt only when the parent has no children yet.
            for (int i = 0; i < 32; i++)
            {
                //生成Obj
                GameObject info = Instantiate(textPrefabOBJ, infoTrackParent);
                trackInfoProperties.Add(info.GetComponent<TrackInfoProperty>());
                info.SetActive(false);
            }
        }
    }
    
    //更新追踪框文本信息(预制件池)
    IEnumerator UpdateTrackInfo(int index)
    {
        DataFrame dataFrame = default;
        
        // This initial wait runs once; a restart resumes the same iterator inside the loop.
        yield return new WaitForSeconds(0.2f);
        
        while (true)
        {
            yield return new WaitForSeconds(ManageData.instance._RequestintervalTime);
            dataFrame = ManageData.instance._responseFramesData.dataFrame;

            // A null tboxlength keeps the previous count.
            if (dataFrame.tboxlength != null) boxLenght = dataFrame.tboxlength[index];

            //追踪框文本信息预制件池
            if (boxLenght > infoTrackParent.childCount)
            {
                int addLen = boxLenght - infoTrackParent.childCount;
                for (int i = 0; i < addLen; i++)
                {
                    //生成Obj
                    GameObject spawnObj = Instantiate(textPrefabOBJ, infoTrackParent);
                    spawnObj.SetActive(false);
                    trackInfoProperties.Add(spawnObj.GetComponent<TrackInfoProperty>());
                }
            }

            // High-water rule: a count of 0 hides every label shown before, while the parent stays
            // active.
            if (tempBoxLenght < boxLenght)
            {
                tempBoxLenght = boxLenght;
            }
            else
            {
                HideTrack2Dinfo(boxLenght);
            }

            //显示追踪框文本
            if (boxLenght > 0)
            {
                for (int i = 0; i < boxLenght; i++)
                {
                    // Maps the debug point to Unity space as (-X, Z, -Y); for example (2, 3, 1)
                    // becomes (-2, 1, -3).
                    worldVector3 = new Vector3(-1 * dataFrame.AlltrackingBoxes[index].trackingBoxes[i].mvObj.debugPoint.X,
                        dataFrame.AlltrackingBoxes[index].trackingBoxes[i].mvObj.debugPoint.Z, -1 * dataFrame.AlltrackingBoxes[index].trackingBoxes[i].mvObj.debugPoint.Y);
                    trackInfoProperties[i].ShowTrackInfo(dataFrame.AlltrackingBoxes[index].trackingBoxes[i].mvObj, worldVector3);
                    trackInfoProperties[i].gameObject.SetActive(true);
                }
            }
        }
    }
    //更新追踪框文本信息(预制件池)

    private void HideTrack2Dinfo(int startIndex)
    {
        // Runs up to the largest count seen, which is never reset.
        for (int i = startIndex; i < tempBoxLenght; i++)
        {
            trackInfoProperties[i].gameObject.SetActive(false);
        }
    }


}
