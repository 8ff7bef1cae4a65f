/*
 * Raises a static event every frame from Update, so subscribed methods run once per frame.
 */
using UnityEngine;

public class Feature_UpdateCallBack : MonoBehaviour
{
    public delegate void CallBackUpdate();

    public static event CallBackUpdate OnUpdateCallBack;

    private void Start()
    {
    }

    private void Update()
    {
        if (OnUpdateCallBack != null) OnUpdateCallBack();
    }
}
