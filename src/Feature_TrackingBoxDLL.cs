using UnityEngine;

public class Feature_TrackingBoxDLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox(2);
        SingletonManager.Instance.AttachMethod(SwitchDllTrackBox);
    }

    void SwitchDllTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
