/*
 * Stretches and rotates a RawImage into a line segment 3 units thick that joins two points.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineProperty : MonoBehaviour
{
    public RawImage rawImageLine;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void UpdateDrawLine(Vector2 start,Vector2 end ) 
    {
        rawImageLine.GetComponent<RectTransform>().anchoredPosition = start;

        // Atan2 of start minus end, plus 180 degrees, gives the start-to-end direction: start
        // (0,0) and end (10,0) yield 180 + 180 = 360, pointing along +x.
        float angle = Mathf.Atan2(start.y - end.y, start.x - end.x) * 180 / Mathf.PI;
        rawImageLine.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, angle + 180);
        rawImageLine.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector2.Distance(start , end),3);
    }

    public void DrawLine(Vector3 A, Vector3 B)
    {
        float angle =Mathf.Atan2(A.y - B.y, A.x - B.x) * 180 / Mathf.PI;
        rawImageLine.transform.rotation = Quaternion.Euler(0, 0, angle);
        // DrawLine centres the image on the midpoint in world position and skips the 180 offset.
        rawImageLine.transform.position =(A + B) /2;
        rawImageLine.rectTransform.sizeDelta = new Vector2(Vector2.Distance(A, B),3);
    }
}
