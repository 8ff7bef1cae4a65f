/*
 * Fills a row with an "ID:" label and the current frame's id; the index passed in is only stored
 * in indexID.
 */
using UnityEngine;
using UnityEngine.UI;

interface JsonViewExtend
{
    void JsonViewInfo(int index);
}


public class json_item_id_Property : MonoBehaviour,JsonViewExtend
{
    public Text text_Title;
    public Text text_info;
    public int indexID;

    public void JsonViewInfo(int index)
    {
        indexID = index;
        text_Title.text = "ID:";
        text_info.text = Singleton<ManageData>.instance._responseFramesData.dataFrame.id + "";
    }
}
