/*
 * On start, copies the x and z of the first five transforms in allobjs into points, after whatever
 * points already holds. It then draws a Catmull-Rom curve through all of them with a LineRenderer
 * added at run time.
 */
using System.Collections.Generic;
using UnityEngine;

public class linetest : MonoBehaviour
{
    public List<Vector2> points;

    public List<Transform> allobjs = new List<Transform>();
    public int resolution = 10;

    // Start is called before the first frame update
    void Start()
    {

        // allobjs must hold at least five transforms, or the indexing throws.
        for (int i = 0; i < 5; i++)
        {
            Vector2 temppoint = new Vector2()
            {
                x = allobjs[i].position.x,
                y = allobjs[i].position.z
            };
            points.Add(temppoint);
        }
        DrawCurve();
    }
    /// <summary>
    /// Uniform Catmull-Rom point between points[i] and points[i + 1], with the endpoint repeated
    /// where a neighbour is missing.
    /// </summary>
    private Vector2 GetPoint(List<Vector2> points, int i, float t)
    {
        Vector2 p0 = i == 0 ? points[i] : points[i - 1];
        Vector2 p1 = points[i];
        Vector2 p2 = points[i + 1];
        Vector2 p3 = i == points.Count - 2 ? points[i + 1] : points[i + 2];

        return 0.5f * ((-p0 + 3 * p1 - 3 * p2 + p3) * (t * t * t) + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (-p0 + p2) * t + 2 * p1);
    }
    private void DrawCurve()
    {
        LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
        // Example: 5 points at resolution 10 give 4 * 10 + 1 = 41 positions.
        lineRenderer.positionCount = (points.Count - 1) * resolution + 1;
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        int curPosArrIndex = 0;
        for (int i = 0; i < points.Count - 1; i++)
        {
            for (int j = 0; j < resolution; j++)
            {
                float t = (float)j / resolution;
                Vector2 curvedPoint = GetPoint(points, i, t);
                lineRenderer.SetPosition(curPosArrIndex++, new Vector3(curvedPoint.x, 0, curvedPoint.y));
            }
        }
        // t never reaches 1 inside the loop, so the final point is set here.
        lineRenderer.SetPosition(curPosArrIndex, new Vector3(points[points.Count - 1].x, 0, points[points.Count - 1].y));
    }
}
