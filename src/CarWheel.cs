/*
 * Holds inspector references to four wheel transforms and two lane-line renderers, and caches each
 * line's material at Start. Reading .material gives that renderer its own material instance.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    public Transform wheel_F_L;
    public Transform wheel_F_R;
    public Transform wheel_B_L;
    public Transform wheel_B_R;
    [Header("车道线")]
    public LineRenderer lineRenderer1;
    public LineRenderer lineRenderer2;

    private Material material1;
    private Material material2;

    void Start()
    {
        material1 = lineRenderer1.material;
        material2 = lineRenderer2.material;
    }
}
