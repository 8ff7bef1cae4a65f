/*
 * Forwards Unity's per-frame OnGUI calls to the Reporter component on the same GameObject so that
 * it can draw itself.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;
    void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }
    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
