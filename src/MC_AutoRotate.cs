/*
 * Holds a single rotation vector that can be edited in the inspector.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour
{
    public Vector3 rotation;
}
