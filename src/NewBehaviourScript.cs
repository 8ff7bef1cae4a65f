/*
 * An internal component with an empty Start and no behavior.
 */
using UnityEngine;

internal class NewBehaviourScript : MonoBehaviour
{
    void Start()
    {
    }
}
