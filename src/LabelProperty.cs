/*
 * A group of label toggles identified by hierarchyKey. It keeps ManageData.SetingLabel in step
 * with which toggles are on, and can make the group behave as single-select.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选项
/// </summary>
public class LabelProperty : MonoBehaviour, LaberItem
{
    [Header("层级Key")]
    public string hierarchyKey = "";
    [Header("选项")]
    public SelectItem selectItem;
    [Header("标签选项")]
    public List<Toggle> AllSelectLabel = new List<Toggle>();
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void SelectToggle()
    {
        int tempSelectNum = AllSelectLabel.Count;
        for(int i = 0; i < tempSelectNum; i++)
        {
            if (AllSelectLabel[i].isOn)
            {
                // IDs are the key plus a one-based toggle position; with hierarchyKey "2", the
                // first toggle gives "2-1".
                string tempSelectID = hierarchyKey + "-" + (i + 1).ToString();
                // The Contains check keeps each ID in SetingLabel at most once.
                if (!Singleton<ManageData>.instance.SetingLabel.Contains(tempSelectID))
                {
                    Singleton<ManageData>.instance.SetingLabel.Add(tempSelectID);
                }
            }
            else
            {
                // A toggle that is off has its ID removed, so after a call the list reflects
                // exactly this group's current toggle states.
                string tempSelectID = hierarchyKey + "-" + (i + 1).ToString();
                if (Singleton<ManageData>.instance.SetingLabel.Contains(tempSelectID))
                {
                    Singleton<ManageData>.instance.SetingLabel.Remove(tempSelectID);
                }
            }
        }
    }
    /// <summary>
    /// OnHide and OnShow do nothing here; they exist only to satisfy LaberItem, so title collapse
    /// calls on this object have no effect.
    /// </summary>
    public void OnHide()
    {
    }

    public void OnShow()
    {
    }

    public void SwitchSelectItem(int index)
    {
        int tempCount = AllSelectLabel.Count;
        // Turning the toggle at index on turns every other toggle off; turning it off leaves the
        // others unchanged.
        if (AllSelectLabel[index].isOn)
        {
            for (int i = 0; i < tempCount; i++)
            {
                if (index != i)
                {
                    AllSelectLabel[i].isOn = false;
                }
            }

        }
    }
}
