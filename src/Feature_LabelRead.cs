/*
 * Builds a lookup from string keys to every label toggle. It walks each toggle-base object's
 * LabelProperty list and names each toggle by that base's hierarchyKey plus the toggle's one-based
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Feature_LabelRead : MonoBehaviour
{
    [Header("All Label Titles")]
    public List<GameObject> All_TitleObjs = new List<GameObject>();
    [Header("All Label Toggle")]
    public List<GameObject> All_LabelToggleBase = new List<GameObject>();
    private List<Toggle> toggles = new List<Toggle>();
    private string hierarchyKey ="";
    public Dictionary<string,Toggle> AllToggleCache = new Dictionary<string, Toggle>();
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitReadAllLabelToggle()
    {
        int count = All_LabelToggleBase.Count;

        for(int i = 0;i<count;i++)
        {
            toggles = GetAllSelectLabel(i);
            hierarchyKey = All_LabelToggleBase[i].GetComponent<LabelProperty>().hierarchyKey;
            for(int j = 0;j<toggles.Count;j++)
            {
                // Keys are one-based, so a base with hierarchyKey "K" and three toggles gives
                // "K-1", "K-2" and "K-3". Dictionary.Add throws on an existing key, so this can
                // run only once unless AllToggleCache is cleared first.
                string key = hierarchyKey + "-" + (j+1).ToString();
                AllToggleCache.Add(key, toggles[j]);
            }
        }
    }

    private List<Toggle> GetAllSelectLabel(int i)
    {
        return All_LabelToggleBase[i].GetComponent<LabelProperty>().AllSelectLabel;
    }
}
