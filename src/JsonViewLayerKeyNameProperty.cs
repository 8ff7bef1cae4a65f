/*
 * A foldable header row for one field in a field-tree view. Start wires the button so each click
 * flips isOnFlod, swaps the button sprite and shows or hides every object in AllChildUIs.
 * UpdateLayerInfo fills the label from a FieldInfo. OnDisable puts the row back to the collapsed
 * state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class JsonViewLayerKeyNameProperty : MonoBehaviour
{

    public Button button_Flod;

    public Sprite unflodimage;
    public Sprite flodimage;

    public Text text_LayerKeyName;

    [Header("child ui")]
    public List<GameObject> AllChildUIs=new List<GameObject>();

    /// <summary>
    /// True means the row is expanded and its children are active. It starts false, and OnDisable
    /// resets it to false.
    /// </summary>
    public bool isOnFlod;

    public StructPropertyInfo.radar_system_data Radar_System_Data_Type;

    // Start is called before the first frame update
    void Start()
    {
        // Clearing the runtime listeners first means the toggle is attached only once, so a single
        // click flips isOnFlod a single time.
        button_Flod.onClick.RemoveAllListeners();
        button_Flod.onClick.AddListener(() =>
        {
            isOnFlod = !isOnFlod;

            if (isOnFlod)
            {
                button_Flod.GetComponent<Image>().sprite = flodimage;
                ShowChildUI();
            }
            else
            {
                button_Flod.GetComponent<Image>().sprite = unflodimage;
                HideChildUI();
            }
        });
    }

    //展开
    void ShowChildUI()
    {
        if (AllChildUIs.Count > 0)
        {
            for (int i = 0; i < AllChildUIs.Count; i++)
            {
                AllChildUIs[i].SetActive(true);
            }
        }
    }

    //折叠
    void HideChildUI()
    {
        if (AllChildUIs.Count > 0)
        {
            for (int i = 0; i < AllChildUIs.Count; i++)
            {
                AllChildUIs[i].SetActive(false);
            }
        }
    }

   public void UpdateLayerInfo(FieldInfo layerKeyFieldInfo)
    {
        Type type = layerKeyFieldInfo.FieldType;
        // Counts the public fields of the field's declared type. For a struct type with 5 public
        // fields the label reads "name   <color=grey>5 keys </color>".
        string allKeyNumTxt = $"  <color=grey>{type.GetFields().Length} keys </color>";
        text_LayerKeyName.text = layerKeyFieldInfo.Name + " "+ allKeyNumTxt;
        
    }

    private void OnDisable()
    {
        // Resets the sprite, the children and the flag together, so a re-enabled row starts
        // collapsed and the first click expands it.
        button_Flod.GetComponent<Image>().sprite = unflodimage;
        HideChildUI();

        isOnFlod = false;

    }


}
