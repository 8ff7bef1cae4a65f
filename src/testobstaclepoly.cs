/*
 * Draws one polygon from scene transforms by passing their positions, closed with a copy of the
 * first, to a cloned FreeSpaceObstaclePoly_Property.
 */
using System.Collections.Generic;
using UnityEngine;

public class testobstaclepoly : MonoBehaviour
{
    public GameObject polyobj;
    GameObject clone;
    public List<Transform> allpoints = new List<Transform>();
    public List<Vector3> points = new List<Vector3>();
    // Start is called before the first frame update
    void Start()
    {
        clone = Instantiate(polyobj);
        DrawPoly();
    }

    private void DrawPoly()
    {
        Vector3 midpoint = Vector3.zero;
        points.Clear();
        for (int i = 0; i < allpoints.Count; i++)
        {
            points.Add(allpoints[i].position);
            midpoint = midpoint + allpoints[i].position;
            if (i == (allpoints.Count - 1))
            {
                points.Add(allpoints[0].position);
            }
        }

        // points includes the closing copy, so dividing by Count − 1 averages only the original
        // points. Four transforms give five points and a division by four.
        midpoint = midpoint / (points.Count - 1);
        Debug.Log(midpoint);

        clone.GetComponent<FreeSpaceObstaclePoly_Property>().ShowfreespaceObstaclePoly(points, midpoint, points.Count, 0);
    }

}
