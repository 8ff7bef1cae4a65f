/*
 * Draws one lane line at y = 0 from 2D points, where the point's x goes to X and its y goes to Z.
 * Type 1 gets width 0.2 with mat_White, types 2 and 3 get width 0.4 with mat_White, and type 4
 * gets width 0.4 with mat_Yellow. Types 1 and 2 are drawn as a straight polyline through the
 * points. Types 3 and 4 are smoothed with a Catmull-Rom spline sampled at resolution steps per
 * segment. Any other type leaves the renderer unchanged.
 */
using Simulation.Data;
using System.Collections.Generic;
using UnityEngine;

public class SimLaneProPerty : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Material mat_White;
    public Material mat_Yellow;

    void Start()
    {}

    public void UpdateSimLane(List<Vector2> points, int type)
    {
        switch (type)
        {
            case 1:
                lineRenderer.startWidth = 0.2f;
                lineRenderer.endWidth = 0.2f;
                lineRenderer.material = mat_White;
                break;
            case 2:
                lineRenderer.startWidth = 0.4f;
                lineRenderer.endWidth = 0.4f;
                lineRenderer.material = mat_White;
                break;
            case 3:
                lineRenderer.startWidth = 0.4f;
                lineRenderer.endWidth = 0.4f;
                lineRenderer.material = mat_White;
                break;
            case 4:
                lineRenderer.startWidth = 0.4f;
                lineRenderer.endWidth = 0.4f;
                lineRenderer.material = mat_Yellow;
                break;
            default:
                break;
        }
        if (type == 1 || type == 2)
        {
            lineRenderer.positionCount = points.Count;
            for (int i = 0; i < points.Count; i++)
            {
                lineRenderer.SetPosition(i, new Vector3(points[i].x * 1, 0, points[i].y * 1));                
            }
        }

        if (type==3|| type == 4)
        {
            // Example: 4 points at resolution 5 give 3 * 5 + 1 = 16 positions.
            lineRenderer.positionCount = (points.Count - 1) * resolution + 1;
            int curPosArrIndex = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                for (int j = 0; j < resolution; j++)
                {
                    float t = (float)j / resolution;
                    Vector2 curvedPoint = GetPoint(points, i, t);
                    lineRenderer.SetPosition(curPosArrIndex++, new Vector3(curvedPoint.x * 1, 0, curvedPoint.y * 1));
                }
            }
            // Samples stop at t < 1, so the last point is added exactly here.
            lineRenderer.SetPosition(curPosArrIndex, new Vector3(points[points.Count - 1].x * 1, 0, points[points.Count - 1].y * 1));
        }        
    }
    /// <summary>
    /// Samples per segment for the smoothed lane types.
    /// </summary>
    int resolution = 5;
    /// <summary>
    /// Uniform Catmull-Rom point between points[i] and points[i + 1]. At either end the missing
    /// neighbour is replaced by the endpoint itself. At t = 0 the result is exactly points[i].
    /// </summary>
    private Vector2 GetPoint(List<Vector2> points, int i, float t)
    {
        Vector2 p0 = i == 0 ? points[i] : points[i - 1];
        Vector2 p1 = points[i];
        Vector2 p2 = points[i + 1];
        Vector2 p3 = i == points.Count - 2 ? points[i + 1] : points[i + 2];

        return 0.5f * ((-p0 + 3 * p1 - 3 * p2 + p3) * (t * t * t) + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (-p0 + p2) * t + 2 * p1);
    }
}
