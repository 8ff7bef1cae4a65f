/*
 * Shows a single tooltip panel beside a chosen UI object, holding either given text or text looked
 * up by key in the Chinese or English localization table. SelectOBj must be called first to set
 * the object the panel is placed beside. The Show methods do nothing while the panel is already
 * active, so HideToolTip has to run before the text or position can change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : GUIBase
{
    public Text toolTiptext;
    public RectTransform toolTipRectTransform;
    private GameObject toolTipobj;

    public void ShowToolTip(string tipstring )
    {
        if( !toolTipRectTransform.gameObject.activeInHierarchy)
        {
            toolTipRectTransform.gameObject.SetActive(true);
            toolTipRectTransform.position =  toolTipobj.GetComponent<RectTransform>().position + new Vector3(20,0);
            toolTiptext.text = tipstring;
        }
    }
    public void ShowToolTipKey(string key )
    {
        if( !toolTipRectTransform.gameObject.activeInHierarchy)
        {
            toolTipRectTransform.gameObject.SetActive(true);
            toolTipRectTransform.position =  toolTipobj.GetComponent<RectTransform>().position + new Vector3(20,0);
            // Language id 0 reads the Chinese table and 1 the English one; a missing key or any
            // other id leaves the text unchanged.
            if (ManageData.instance._LanguagesID == 0)
            {
                 if(ManageData.instance._Localization_Chinese.ContainsKey(key))
                 {
                    toolTiptext.text = ManageData.instance._Localization_Chinese[key];
                 }
            }
            else if(ManageData.instance._LanguagesID == 1)
            {
                 if(ManageData.instance._Localization_English.ContainsKey(key))
                 {
                    toolTiptext.text = ManageData.instance._Localization_English[key];
                 }
            }
        }
    }
    public void HideToolTip()
    {
        toolTipRectTransform.gameObject.SetActive(false);
        toolTiptext.text = "";
    }
    public void SelectOBj( GameObject @object)
    {
        toolTipobj = @object;
    }

}
