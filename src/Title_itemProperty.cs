/*
 * Turns a button into a show/hide toggle for a child panel. The panel starts hidden, and each
 * click flips isOnclick. When on, the button shows buttonSprite_a and the panel is shown; when
 * off, it shows buttonSprite_b and the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title_itemProperty : MonoBehaviour
{
    public Button button_list;
    public Sprite buttonSprite_a;
    public Sprite buttonSprite_b;
    bool isOnclick; 

    [Header("子对象")]
    public RectTransform rectTransformchild;

    void Start()
    {
        rectTransformchild.gameObject.SetActive(false);
        // Removes listeners added from script; persistent listeners set in the inspector are left
        // in place.
        button_list.onClick.RemoveAllListeners();

        button_list.onClick.AddListener(()=> {

            isOnclick = !isOnclick;

            if(isOnclick)
            {
                button_list.GetComponent<Image>().sprite=buttonSprite_a;
                rectTransformchild.gameObject.SetActive(true);
            }
            else
            {
                button_list.GetComponent<Image>().sprite=buttonSprite_b;
                rectTransformchild.gameObject.SetActive(false);
            }

        });


    }
}
