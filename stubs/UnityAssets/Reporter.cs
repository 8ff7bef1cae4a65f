// Plain stand-in for the third-party Logs Viewer asset's Reporter (its source is not here). Only the members the scripts use.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // The stand-in engine never calls OnGUI and draws nothing.
    public void OnGUIDraw()
    {
    }
}
