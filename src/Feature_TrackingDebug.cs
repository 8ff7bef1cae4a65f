using UnityEngine;

public class Feature_TrackingDebug : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox(5);
        SingletonManager.Instance.AttachMethod(SwitchDebugTrackBox);
    }

    void SwitchDebugTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
