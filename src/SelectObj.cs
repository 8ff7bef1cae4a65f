/*
 * A component with an empty Start. It adds no behavior to its object.
 */
using UnityEngine;

//选择中的物体
public class SelectObj : MonoBehaviour
{

    void Start()
    {

    }

}
