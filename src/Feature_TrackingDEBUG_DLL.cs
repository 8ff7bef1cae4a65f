using UnityEngine;

public class Feature_TrackingDEBUG_DLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox(6);
        SingletonManager.Instance.AttachMethod(SwitchDEBUG_DLLTrackBox);
    }

    void SwitchDEBUG_DLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
