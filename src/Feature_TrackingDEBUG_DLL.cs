using UnityEngine;

public class Feature_TrackingDEBUG_DLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.DEBUG_DLL);
        SingletonManager.Instance.AttachMethod(SwitchDEBUG_DLLTrackBox);
    }

    void SwitchDEBUG_DLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
