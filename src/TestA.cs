/*
 * Each frame, stretches, rotates and centres rawImageLine into a 2-pixel line from pointTarget's
 * camera-projected position to pointLocation; Method is empty.
 */
using BaseTest = ObvaFen.BaseTest;
using UnityEngine;
using UnityEngine.UI;

public class TestA : MonoBehaviour, BaseTest.BaseUIInterface
{
    public GameObject pointTarget;
    public RawImage rawImageLine;
    public Image pointLocation;

    public void Method()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        Vector3 targetVector3 = pointTarget.transform.position;
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(targetVector3);
        DrawLine(screenPoint, pointLocation.rectTransform.position);
    }
    void DrawLine(Vector3 pointA, Vector3 pointB)
    {
        rawImageLine.rectTransform.sizeDelta = new Vector2(Vector2.Distance(pointA, pointB), 2);
        // Atan2 of the B-to-A offset, in degrees: offset (10, 10) gives 45; with width set to the
        // distance and position to the midpoint, the bar meets both ends.
        float angleDeg = Mathf.Atan2(pointA.y - pointB.y, pointA.x - pointB.x) * 180 / Mathf.PI;
        rawImageLine.transform.rotation = Quaternion.Euler(0, 0, angleDeg);
        rawImageLine.transform.position = (pointA + pointB) / 2;


    }
}
