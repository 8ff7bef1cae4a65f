/*
 * Places one tracking-box visual from a TrackingBox record. ShowLabelTrackBox maps the record's
 * centre into Unity axes by negating X, using record Z as height and negated record Y as depth,
 * and moves the parent there. It then passes the size and the negated yaw in degrees to
 * CalculateCubeCorners. That method builds eight axis-aligned corners and rotates the four bottom
 * ones about the vertical axis. It places allBoxPoints 0 to 3 at the bottom and 4 to 7 at the top.
 */
using DataSpace;
using System.Collections.Generic;
using UnityEngine;

public class LabelTrackBoxProperty : MonoBehaviour
{
    public Transform labelTrackBoxParentObj;
    public List<Transform> allBoxPoints = new List<Transform>();
    /// <summary>
    /// Holds only the unrotated corners. The rotated positions go straight to allBoxPoints, which
    /// needs at least eight entries.
    /// </summary>
    public Vector3[] cornerPositions = new Vector3[8];
    private Vector3 center = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ShowLabelTrackBox(TrackingBox trackingBox)
    {


        center = new Vector3(-1 * trackingBox.CenterX, trackingBox.CenterZ, -1 * trackingBox.CenterY);
        labelTrackBoxParentObj.position = center;


        CalculateCubeCorners(trackingBox.Length, trackingBox.Width, trackingBox.Height, center, -1 * trackingBox.Yaw * Mathf.Rad2Deg);


    }

    void CalculateCubeCorners(float L, float W, float H, Vector3 center, float angle)

    {
        // Length runs along X, height along Y and width along Z. For example, L 4, W 2 and H 1.5
        // give half sizes (2, 0.75, 1).
        Vector3 halfDimensions = new Vector3(L /2, H/2, W/2);


        cornerPositions = new Vector3[]
        {
            new Vector3(-halfDimensions.x, -halfDimensions.y, -halfDimensions.z) + center,
            new Vector3(halfDimensions.x,  -halfDimensions.y, -halfDimensions.z) + center,

            new Vector3( halfDimensions.x, -halfDimensions.y, halfDimensions.z) + center,
            new Vector3(-halfDimensions.x, -halfDimensions.y, halfDimensions.z) + center,

            new Vector3(-halfDimensions.x, halfDimensions.y, -halfDimensions.z) + center,
            new Vector3(halfDimensions.x,  halfDimensions.y, -halfDimensions.z) + center,

            new Vector3(halfDimensions.x,  halfDimensions.y, halfDimensions.z) + center,
            new Vector3(-halfDimensions.x, halfDimensions.y, halfDimensions.z) + center
        };




        for(int i = 0;i< 4;i++)
        {
            Vector3 tempworldpos = unrotatedToRotated(cornerPositions[i], center, angle);

            // The rotation flattens y to the centre height, so the top and bottom points are each
            // offset half the height from it.
            allBoxPoints[i+4].position = tempworldpos + new Vector3(0, halfDimensions.y, 0);
            allBoxPoints[i].position = tempworldpos + new Vector3(0, -halfDimensions.y, 0);

        }

    }

    private Vector3 unrotatedToRotated(Vector3 point, Vector3 center,float angle)
    {

        point -= center;
        float radians =  Mathf.Deg2Rad * angle;
        float sinTheta = Mathf.Sin(radians);
        float cosTheta = Mathf.Cos(radians);

        // Rotates the offset about the vertical axis. At an angle of 90, offset (1,0,0) becomes
        // (0,0,-1).
        float x = point.x * cosTheta + point.z * sinTheta;
        float z = -point.x * sinTheta + point.z * cosTheta;
        point.x = x + center.x;
        point.y = center.y; // Assuming the rotation happens on the XZ plane
        point.z = z + center.z;

        return point;
    }
}
