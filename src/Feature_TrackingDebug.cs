using UnityEngine;

public class Feature_TrackingDebug : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.DEBUG);
        SingletonManager.Instance.AttachMethod(SwitchDebugTrackBox);
    }

    void SwitchDebugTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
