/*
 * Stores the transform's starting Euler angles when the component starts.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    Vector3 angle;
    void Start()
    {
        angle = transform.eulerAngles;
    }
}
