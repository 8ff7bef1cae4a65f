/*
 * Drives a JSON inspection panel on every frame. When tracking boxes exist, each title and text
 * pair (matched by list index) shows the index and the indented JSON of the point cloud with that
 * index. The rows held by the linked Json_View_Move are also refreshed every frame, using the data
 * index stored in each row's name. To change what the list shows, first call SwitchShowIsonObject
 * to swap the prefab and clear the rows. Then call SwitchShowIsonObject_init_count, which sets the
 * item count and only then runs Init, because Init sizes the content from that count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Feature_Json_View : MonoBehaviour
{
    [Header("json Title")]
    public List<Text> AlljsonTitle = new List<Text>();
    [Header("json DataInfo")]
    public List<Text> ALLjsonDataInfo = new List<Text>();
    [Header("Json move")]
    public Json_View_Move json_View_Move;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //开启动态数量显示面板
        if (Singleton<ManageData>.instance._responseFramesData.dataFrame.AlltrackingBoxes!=null)
        {
            // Indexes pointClouds with the same i as the title list, so each title and data text
            // pair shows the point cloud at that position.
            for (int i = 0; i < AlljsonTitle.Count; i++)
            {
                AlljsonTitle[i].text = "pointClouds:" + i;
                ALLjsonDataInfo[i].text = Newtonsoft.Json.JsonConvert.SerializeObject(Singleton<ManageData>.instance._responseFramesData.dataFrame.pointClouds[i], Newtonsoft.Json.Formatting.Indented);

            }
        }
        if (json_View_Move.dataList.Count > 0)
        {
            for (int i = 0; i < json_View_Move.dataList.Count; i++)
            {
                int _id;
                // A row name that does not parse as an integer gives id 0.
                int.TryParse(json_View_Move.dataList[i].name, out _id);
                //动态展示json 信息
                json_View_Move.dataList[i].GetComponent<JsonViewExtend>().JsonViewInfo(_id);
            }
        }
    }

    /// <summary>
    /// 切换展示物体
    /// </summary>
    /// <param name="g"></param>
    public void SwitchShowIsonObject(GameObject g)
    {
        json_View_Move.itemPrefab = g;
        // Clearing dataList makes OnScroll treat the list as uninitialised until Init builds new
        // rows from the new prefab.
        json_View_Move.dataList.Clear();//数据显示原只都要清楚，重置与新数据对应下标的物体
        for (int i = 0; i < json_View_Move.contentParent.transform.childCount; i++)
        {
            // Destroy runs at the end of the frame, so the old children still exist until then.
            Destroy(json_View_Move.contentParent.transform.GetChild(i).gameObject);
        }

    }
    public void SwitchShowIsonObject_init_count(int count)
    {
        // The count must be set before Init, because SetContentSize inside Init reads totalCount.
        json_View_Move.SetTotalCount(count,null);
        json_View_Move.Init();
    }

    public void Show_json_itemCount(int count)
    {
        json_View_Move.Hide_item(count);
    }

    void Hide_json_item(int index)
    {
        // Hides titles and data texts from index to the end; an index at or past a list's count
        // hides nothing in that list.
        for (int i = index; i < AlljsonTitle.Count; i++)
        {
            AlljsonTitle[i].gameObject.SetActive(false);
        }
        for (int i = index; i < ALLjsonDataInfo.Count; i++)
        {
            ALLjsonDataInfo[i].gameObject.SetActive(false);
        }
    }
}
