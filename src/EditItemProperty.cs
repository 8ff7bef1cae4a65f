/*
 * Sizes, places and colours one range bar from an Edit_Dataitem, mapping data values to pixels at
 * 0.08 per unit with a 20-pixel left margin.
 */
using DataSpace;
using UnityEngine;
using UnityEngine.UI;

public class EditItemProperty : MonoBehaviour
{

    float sizeDelta_x;
    float pos_x;
    void Start()
    {
        
    }


   
    public void ShowDataRangeScale(Edit_Dataitem edit_Dataitem)
    {
        float pianyi = 0.08f;
       
        // Example: min 100 and max 600 give width 40 and x = 100 * 0.08 + 20 = 28.
        sizeDelta_x = (edit_Dataitem.max - edit_Dataitem.min) * pianyi;
        GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta_x, 15);

        pos_x = edit_Dataitem.min * pianyi+20;
        GetComponent<RectTransform>().anchoredPosition3D=new Vector3(pos_x,0,0);
        Debug.Log("edit_Dataitem.type:" + edit_Dataitem.type);    
        Color color;
        // For a type missing from the colour table, color stays default(Color), transparent black,
        // so the bar becomes invisible.
        SetingEditDataCollectionProperty.EditDataTypeColor.colors.TryGetValue(edit_Dataitem.type, out color);
        GetComponent<Image>().color = color;
    
    }
}
