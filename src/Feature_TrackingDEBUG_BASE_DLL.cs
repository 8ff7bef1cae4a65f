using UnityEngine;

public class Feature_TrackingDEBUG_BASE_DLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.DEBUG_BASE_DLL);
        SingletonManager.Instance.AttachMethod(SwitchDEBUG_BASE_DLLTrackBox);
    }

    void SwitchDEBUG_BASE_DLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
