/*
 * Each frame, places every object in gameObjects at its starting position turned by angleDegrees
 * about transformCenter in the horizontal XZ plane, with height kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestAAT : MonoBehaviour
{
    public Transform transformCenter;
    public Transform transformB;
    Vector3 center=Vector3.zero;
    Vector3 vector3B = Vector3.zero;

    public List<GameObject> gameObjects = new List<GameObject>();
    List<Vector3> vector3s = new List<Vector3>();

    public double angleDegrees=45;

    void Start()
    {

        center = transformCenter.position;

        vector3B = transformB.position;

        for (int i = 0; i < gameObjects.Count; i++)
        {
            // Starting positions are cached once. Update always rotates from these, so the angle
            // is absolute and does not add up frame after frame.
            vector3s.Add(gameObjects[i].transform.position);
        }

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < vector3s.Count; i++)
        {
           // Changing angleDegrees at runtime sets the new orientation directly.
           Vector3 vector3= RotateAroundPoint(vector3s[i], center, (float)angleDegrees);

            gameObjects[i].transform.position = vector3;
        }
    }

    private Vector3 RotateAroundPoint(Vector3 point, Vector3 center, float angleDegrees)
    {
        float angleRadians = angleDegrees * Mathf.Deg2Rad;
        Vector3 direction = point - center;
        // Standard 2D rotation of the offset. Offset (1,0,0) at 90° gives newX = 0 and newZ = 1,
        // so the point moves to center + (0,0,1).
        float newX = direction.x * Mathf.Cos(angleRadians) - direction.z * Mathf.Sin(angleRadians);
        float newZ = direction.x * Mathf.Sin(angleRadians) + direction.z * Mathf.Cos(angleRadians);
        Vector3 rotatedPoint = new Vector3(newX, direction.y, newZ);
        return center + rotatedPoint;
    }


    private Vector3 RotateAround(Vector3 pointA, Vector3 centerB, float angleDegrees)
    {
        float newX = (pointA.x - centerB.x) * Mathf.Cos(angleDegrees * Mathf.Deg2Rad) - (pointA.z - centerB.z) * Mathf.Sin(angleDegrees * Mathf.Deg2Rad) + centerB.x;
        float newZ = (pointA.x - centerB.x) * Mathf.Sin(angleDegrees * Mathf.Deg2Rad) + (pointA.z - centerB.z) * Mathf.Cos(angleDegrees * Mathf.Deg2Rad) + centerB.z;


        // Same rotation as RotateAroundPoint, but the result's height is forced to 0 instead of
        // keeping the point's y.
        return new Vector3(newX, 0, newZ);
    }
}
