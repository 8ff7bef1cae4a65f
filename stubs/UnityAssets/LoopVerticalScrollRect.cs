// Plain stand-in for the third-party LoopScrollRect asset's LoopVerticalScrollRect (its source is not here): at start it makes
// totalCount rows of its row template under content and sends each its index (ScrollCellIndex), as the rows expect.
// Nothing scrolls. Only the members the scripts and the player's scene use.
using UnityEngine;

public class LoopVerticalScrollRect : MonoBehaviour
{
    public RectTransform content;
    public GameObject rowTemplate;
    public int totalCount;

    void Start()
    {
        for (int i = 0; i < totalCount; i++)
        {
            Instantiate(rowTemplate, content).SendMessage("ScrollCellIndex", i);
        }
    }
}
