using UnityEngine;

public class Feature_TrackingDEBUG_BASE_DLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox(7);
        SingletonManager.Instance.AttachMethod(SwitchDEBUG_BASE_DLLTrackBox);
    }

    void SwitchDEBUG_BASE_DLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
