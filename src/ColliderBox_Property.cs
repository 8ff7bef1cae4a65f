/*
 * Carries one frame point and its index for a collider box.
 */
using UnityEngine;
using DataSpace;

public class ColliderBox_Property : MonoBehaviour
{
    public int dataindex;
    public PointCloudV4 pointCloudV4info;
}
