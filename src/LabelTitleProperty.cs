/*
 * A top-level title that expands and collapses its child UI when clicked and swaps its icon to
 * match: spriteA when expanded, spriteB when collapsed. Expanding activates ALLchildObjs.
 * Collapsing deactivates OtherALLchildObjs and calls OnHide on each of them, so nested titles
 * reset to collapsed as well.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一级层级Title
/// </summary>
public class LabelTitleProperty : MonoBehaviour,LaberItem
{
    public Button button_Title;
    public Image image_tag;
    public Sprite spriteB;
    public Sprite spriteA;
    [Header("true展开false折叠")]
    public bool isOnClick;
    [Header("show子层级UI")]
    public List<GameObject> ALLchildObjs;
    [Header("hide子层级UI")]
    public List<GameObject> OtherALLchildObjs;
    public void OnHide()
    {
        isOnClick = false;
        image_tag.sprite = spriteB;
    }

    public void OnShow()
    {
        isOnClick = true;
        image_tag.sprite = spriteA;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Every title starts expanded whatever isOnClick was set to in the Inspector.
        OnShow();
        if (isOnClick)
        {
            image_tag.sprite = spriteA;
        }
        else
        {
            image_tag.sprite = spriteB;
        }
        button_Title.onClick.RemoveAllListeners();
        button_Title.onClick.AddListener(() =>
        {
            isOnClick = !isOnClick;
            if (isOnClick)
            {
                image_tag.sprite = spriteA;
                // Expanding shows only the listed children; deeper levels reappear only when their
                // own titles are expanded.
                for (int i = 0; i < ALLchildObjs.Count; i++)
                {
                    if (ALLchildObjs[i] != null)
                    {
                        ALLchildObjs[i].SetActive(true);
                    }
                }
            }
            else
            {
                image_tag.sprite = spriteB;
                for (int i = 0; i < OtherALLchildObjs.Count; i++)
                {
                    if (OtherALLchildObjs[i] != null)
                    {
                        OtherALLchildObjs[i].SetActive(false);
                        // Each object in OtherALLchildObjs is expected to carry a LaberItem
                        // component; nested titles collapse through this call, while
                        // LabelProperty's OnHide does nothing.
                        OtherALLchildObjs[i].GetComponent<LaberItem>().OnHide();
                    }
                }
            }
        });
    }
}
