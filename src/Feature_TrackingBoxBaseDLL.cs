using UnityEngine;

public class Feature_TrackingBoxBaseDLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox(3);
        SingletonManager.Instance.AttachMethod(SwitchBaseDLLTrackBox);
    }

    void SwitchBaseDLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
