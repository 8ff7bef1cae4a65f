/*
 * Keeps a pool of reusable log entries under a content parent and fills them with the abnormal
 * monitor items held in ManageData. Start builds ten hidden entries and hooks ShowSignalMonitor to
 * the tracking box callback. While the panel is enabled, each callback grows the pool if needed,
 * hides entries left over from an earlier larger list, and shows one entry per current item. The
 * two public methods send subscribe or unsubscribe topics through the singleton manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetingSignalsMonitorProperty : UIDrag
{
    [Header("log prefabs")]
    public GameObject logobj;
    public GameObject logContentParentOBJ;

    private int count;
    /// <summary>
    /// Highest item count shown so far; it never shrinks, and Hidelogobj uses it as the upper bound
    /// of entries to hide.
    /// </summary>
    private int tempcount = 0;

    List<SignalsLogProperty> tempLogobjs = new List<SignalsLogProperty>();

    /// <summary>
    /// OnEnable and OnDisable set this, so callbacks that arrive while the panel is hidden do
    /// nothing.
    /// </summary>
    bool isshow = false;

    // Start is called before the first frame update
    void Start()
    {
        InitAndUpdateCotent(10);

        Feature_TrackIngBoxID.OnCallBackTrackingBox += ShowSignalMonitor;
    }


    /// <summary>
    /// 开启数据监控项状态和主题
    /// </summary>
    public void OpenDataMonitItemStatusAndTopic()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.sub_S2C_DataMonitItemStatus);
        Debug.Log("开启监控项订阅");
    }
    /// <summary>
    /// 关闭数据监控项状态和主题
    /// </summary>
    public void CloseDataMonitItemStatusAndTopic()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.InvokeMethod<object>("subscriberActionEvent", SubscriberTopicType.unsub_S2C_DataMonitItemStatus);
        Debug.Log("取消监控项订阅");
    }

    void InitAndUpdateCotent(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go =Instantiate(logobj,logContentParentOBJ.transform);
            go.SetActive(false);
            tempLogobjs.Add(go.GetComponent<SignalsLogProperty>());

        }
    }

    void ShowSignalMonitor()
    {
        if (!isshow)
            return;

        //更新预制件
        count =  Singleton<ManageData>.instance._monitItemAbnormal.abnormalLen;
        if (count > tempLogobjs.Count)
        {
            // With 13 items and 10 pooled entries, this creates 3 more, so indices 0..12 exist for
            // the loop below.
            int tempLen = count - tempLogobjs.Count;
            InitAndUpdateCotent(tempLen);
        }

        if(tempcount< count)
        {
            tempcount = count;
        }
        else
        {
           // If tempcount is 5 and count is 3, entries 3 and 4 are hidden; if the counts are
           // equal, nothing is hidden.
           Hidelogobj(count);
            
        }
        
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                tempLogobjs[i].UpdateLog(Singleton<ManageData>.instance._monitItemAbnormal.abnormalItem[i]);
                tempLogobjs[i].gameObject.SetActive(true);
            }
        }
    }

    void Hidelogobj(int index)
    {
        for (int i = index; i < tempcount; i++)
        {
            tempLogobjs[i].gameObject.SetActive(false);
        }
    }


    private void OnDestroy()
    {
        Feature_TrackIngBoxID.OnCallBackTrackingBox -= ShowSignalMonitor;
    }

    private void OnEnable()
    {
        isshow = true;
    }

    private void OnDisable()
    {
        isshow = false;
    }
}
