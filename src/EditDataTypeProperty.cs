/*
 * Shows each item of an Edit_Data_Collection as a coloured range bar, keeping a pool of bar
 * objects under this transform. UpdateItemCollection first makes sure enough bars exist, then lets
 * the first len bars lay themselves out through EditItemProperty and shows them unless the bars are
 * hidden. A header button hides the whole pool or shows the first len bars, and swaps its own sprite
 * and colour.
 */
using DataSpace;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditDataTypeProperty : MonoBehaviour
{
    public GameObject Image_areaPrefabs;
    Edit_Data_Collection edit_Data_Collections;

    /// <summary>
    /// Bars in creation order; index i is used for data item i, so the list must hold at least len
    /// entries.
    /// </summary>
    List<GameObject> ALLeditItemProperties =new List<GameObject>();



    [Header("show/hide")]
    public Button button_sh;
    /// <summary>
    /// True means bars are shown; starts true to match sprite_Show.
    /// </summary>
    bool ischange = true;


    public Sprite sprite_Show;
    public Sprite sprite_Hide;


    void Start()
    {
        button_sh.onClick.RemoveAllListeners();
        button_sh.onClick.AddListener(()=> {
            ischange = !ischange;
            if (ischange)
            {
                button_sh.GetComponent<Image>().sprite = sprite_Show;
                // RGB (40, 134, 255) blue marks the shown state; gray marks hidden.
                button_sh.GetComponent<Image>().color = new Color(0.15686275f, 0.5254902f, 1);
                ShowAllitem();
            }
            else {
                button_sh.GetComponent<Image>().sprite = sprite_Hide;
                button_sh.GetComponent<Image>().color = Color.gray;
                HideAllitem();
            }
        });
    
    }


    public void UpdateItemCollection(Edit_Data_Collection _Data_Collections)
    {
        edit_Data_Collections = _Data_Collections;
        InitContentitem();
        if (_Data_Collections.len > 0)
        {
            for (int i = 0; i < _Data_Collections.len; i++)
            {

                ALLeditItemProperties[i].GetComponent<EditItemProperty>().ShowDataRangeScale(_Data_Collections.dataitems[i]);
                ALLeditItemProperties[i].SetActive(ischange);
            }
        }
    }

    void InitContentitem()
    {
        int need_create = edit_Data_Collections.len;
        // childCount is the current number of bars under this transform.
        int current_count = transform.childCount;
        // When the counts already match, nothing is created or hidden; UpdateItemCollection still
        // re-lays every bar and shows it unless the bars are hidden.
        if (current_count==need_create)//相等情况
        {
            return;
        }

        if (current_count == 0)
        {
            //创建
            if (need_create > 0)
            {
                for (int i = 0; i < need_create; i++)
                {
                    GameObject obj = GameObject.Instantiate(Image_areaPrefabs, transform);
                    obj.SetActive(false);
                    ALLeditItemProperties.Add(obj);
                }
            }
            // Records the new count so the growth step below creates nothing more.
            current_count = need_create;

        }
       
        //不相等情况,才执行以下代码

        if (current_count < need_create)
        {
            //创建
            int num = need_create - current_count;
            // Grows the pool by the difference, e.g. 3 bars and len 5 creates 2. With more bars
            // than len, none are removed; the extras stay hidden.
            for (int i = 0; i < num; i++)
            {
                GameObject obj = GameObject.Instantiate(Image_areaPrefabs, transform);
                obj.SetActive(false);
                ALLeditItemProperties.Add(obj);

            }
        }

     
        // Every bar starts hidden here; UpdateItemCollection then shows only the first len.
        HideAllitem();



    }
    void HideAllitem() {
        if (ALLeditItemProperties.Count > 0) {
            for (int i = 0; i < ALLeditItemProperties.Count; i++)
            {
                ALLeditItemProperties[i].SetActive(false);
            }
        }
    }
    void ShowAllitem()
    {
        if (ALLeditItemProperties.Count > 0)
        {
            for (int i = 0; i < edit_Data_Collections.len; i++)
            {
                ALLeditItemProperties[i].SetActive(true);
            }
        }
    }




}
