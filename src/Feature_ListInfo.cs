/*
 * Gives every listed ScrollNew a total count of 100 and then initializes it, once, when
 * this object starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Feature_ListInfo : MonoBehaviour
{
    public List<ScrollNew> All_data_item = new List<ScrollNew>();

    void Start()
    {
        for (int i = 0; i < All_data_item.Count; i++)
        {
            All_data_item[i].SetTotalCount(100);
            All_data_item[i].Init();
        }
    }

}
