/*
 * Draws one straight segment between two given points on a LineRenderer, reusing the same
 * two-element array on every call.
 */
using DataSpace;
using Newtonsoft.Json;
using UnityEngine;

public class FreeSpace_LineProperty : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Vector3[] vector3s= new Vector3[2];

    void Start()
    {
      
    }

    public void Drawline(Vector3 pos,Vector3 v2)
    {
        vector3s[0] = pos;
        vector3s[1]= v2;
        lineRenderer.positionCount = 2;
        lineRenderer.SetPositions(vector3s);
    }
}
