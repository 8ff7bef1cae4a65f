/*
 * Shifts the viewport of this camera and of MovePointTagCamera horizontally by a broadcast offset,
 * starting at 0; an offset of 0.2 starts both views at 20% of the screen width.
 */
using UnityEngine;

public class MainCameraProperty : MonoBehaviour
{
    public Camera MovePointTagCamera;

    // Start is called before the first frame update
    void Start()
    {
        SetViewportRect(0);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod<float>(SetViewportRect);
    }

    private void SetViewportRect(float xx)
    {
        GetComponent<Camera>().rect = new Rect(xx, 0, 1, 1);
        MovePointTagCamera.rect = new Rect(xx, 0, 1, 1);
    }

    void ZoomLockView(float size)
    {
        GetComponent<Camera>().orthographicSize = size;
    }
}
