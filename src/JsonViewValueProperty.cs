/*
 * Writes a value into a Text, either prefixed with the GameObject's name in a coloured rich-text
 * span, or as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class JsonViewValueProperty : MonoBehaviour
{
    public Text text_value;

     

    private void OnEnable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // Rich text must be on for the <color> tags that ShowValue adds to render instead of
        // showing as raw text.
        text_value.supportRichText = true;
    }

    public void ShowValue(string value)
    {
        text_value.text =   this.gameObject.name + "  <color=#44EFAB> " + value + " </color>";
    }

    public void ShowValueTwo(string value)
    {
        text_value.text = value;
    }
}
