/*
 * Runs the tool popups: a Tools button toggles the main tool panel, and Switch_Tools_Popup keeps
 * exactly one tool popup open by index. Start opens popup 0 and hands Switch_Tools_Popup to
 * SingletonManager's AttachMethod.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ManUITools_Popup : MonoBehaviour
{
    public Button button_Tools;
    public RectTransform Toos_Main_popupRect;
    [Header("所有Tool弹窗")]
    public List<RectTransform> allpopup = new List<RectTransform>();
    // Start is called before the first frame update
    void Start()
    {
        Switch_Tools_Popup(0);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<int>(Switch_Tools_Popup);
        button_Tools.onClick.RemoveAllListeners();
        // Toggles on the panel's hierarchy-active state, so a panel hidden through an inactive
        // parent is activated on click.
        button_Tools.onClick.AddListener(()=> {

            if (Toos_Main_popupRect.gameObject.activeInHierarchy )
            {
                Toos_Main_popupRect.gameObject.SetActive(false);
            }
            else {
                Toos_Main_popupRect.gameObject.SetActive(true);
            }
        
        });
    }
    public void Switch_Tools_Popup(int index)
    {




        // Only the indexed popup ends up active, null entries are skipped, and an out-of-range
        // index closes them all.
        for (int i = allpopup.Count, j = 0; j < i; ++j)
        {

            if (index == j)
            {


                if (allpopup[j] != null) { allpopup[j].gameObject.SetActive(true); }
            }
            else
            {

                if (allpopup[j] != null) { allpopup[j].gameObject.SetActive(false); }
            }
        }

    }

    /// <summary>
    /// A null argument returns without effect, here and in Hide_Tools_Popup.
    /// </summary>
    public void Show_Tools_Popup(GameObject gameObjectUIPopup) {

        if (gameObjectUIPopup == null) { return; }
        gameObjectUIPopup.SetActive(true);
    }
    public void Hide_Tools_Popup(GameObject gameObjectUIPopup) {
        if (gameObjectUIPopup == null) { return; }
        gameObjectUIPopup.SetActive(false);
    }
}
