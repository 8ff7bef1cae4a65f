/*
 * Keeps a list of bin file rows and watches playback near its end. UpdateBackSingleBinData resizes
 * a pool of bindataPrefabObj rows under bincontentParent, hides them, then fills and shows one row
 * per entry of ManageData's single file list. Each tracking box callback compares the current
 * frame ID with the total frame count. Inside the last 30 frames it runs the action handed over
 * through SingletonManager once; on dropping back below, it calls ChangeBinPlayMode once.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SingleBinBackData : MonoBehaviour
{
    //管理子物体
    List<GameObject> ALL_BinDatas = new List<GameObject>();
    public Transform bincontentParent;
    public GameObject bindataPrefabObj;
    /// <summary>
    /// Set by invokeOnlyone and cleared after its one run, so a new action must be attached again.
    /// </summary>
    private Action action_onlyone;
    private void Start()
    {
        Feature_TrackIngBoxID.OnCallBackTrackingBox += OnChangeBinData;
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<Action>(invokeOnlyone);
    }

    private void OnDestroy()
    {
        Feature_TrackIngBoxID.OnCallBackTrackingBox -= OnChangeBinData;
    }

    /// <summary>
    /// Starts true so ChangeBinPlayMode is not called until the near-end branch has run.
    /// </summary>
    private bool methodCalled = true;
    private void OnChangeBinData()
    {
        // With frameCount 1000, IDs above 970 take this branch; the first later ID at or below 970
        // then calls ChangeBinPlayMode.
        if (Singleton<ManageData>.instance._responseFramesData.dataFrame.id >
            Singleton<ManageData>.instance._frameCount.frameCount - 30)
        {
            action_onlyone?.Invoke();
            action_onlyone = null;
            methodCalled = false;
        }
        else
        {
            if (!methodCalled)
            {
                //播放完之后改变状态
                MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod("ChangeBinPlayMode");
                Debug.Log("action_onlyone");
                methodCalled = true; 
            }
        }
    }

    private void invokeOnlyone(Action action)
    {
        action_onlyone = action;
    }

    //更新所有数据
    public void UpdateBackSingleBinData()
    {
   
        InitContentUI();
        // Rows are filled by position, so row i shows fileInfo[i].
        if (Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize > 0)
        {
            int countPathFileinfos = Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize;
            for (int i = 0; i < countPathFileinfos; i++)
            {
                ALL_BinDatas[i].GetComponent<BinDataInfoProperty>()
                    .ShowBinFileName(Singleton<ManageData>.instance._singleFileInfoArr.fileInfo[i]);
                ALL_BinDatas[i].SetActive(true);
            }
        }
    }

    //更新预制体数量：
    private void InitContentUI()
    {
        int countTruePathFileinfos = Singleton<ManageData>.instance._singleFileInfoArr.fileInfoSize;
        int countObj = bincontentParent.transform.childCount;
        Debug.Log(string.Format("countObj:{0} countPathFileinfos: {1}", countObj, countTruePathFileinfos));
        //如果数量相同返回
        if (countObj == countTruePathFileinfos) return;
        //如果countObj == 0 表示物体不存在
        if (countObj == 0)
        {
            if (countTruePathFileinfos > 0)
            {
                //初始化物体
                for (int i = 0; i < countTruePathFileinfos; i++)
                {
                    GameObject tempBinDataObj = Instantiate(bindataPrefabObj, bincontentParent);
                    tempBinDataObj.SetActive(false);
                    ALL_BinDatas.Add(tempBinDataObj);
                }
            }
            // Setting countObj to the target lets the growth step below add nothing more.
            countObj = countTruePathFileinfos;
        }

        //如果实际数量大于当前
        if (countObj < countTruePathFileinfos)
        {
            // Rows are only added, never removed: with 5 rows and 3 files, all 5 are hidden below
            // and only the first 3 are shown again.
            int tempCount = countTruePathFileinfos - countObj;
            for (int i = 0; i < tempCount; i++)
            {
                GameObject tempBinDataObj = Instantiate(bindataPrefabObj, bincontentParent);
                tempBinDataObj.SetActive(false);
                ALL_BinDatas.Add(tempBinDataObj);
            }
        }

        //关闭
        if (ALL_BinDatas.Count > 0)
        {
            for (int i = 0; i < ALL_BinDatas.Count; i++)
            {
                ALL_BinDatas[i].SetActive(false);
            }
        }



    }
}
