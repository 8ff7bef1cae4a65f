using UnityEngine;

public class Feature_TrackingBoxBaseDLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.RADAR_BASE_DLL);
        SingletonManager.Instance.AttachMethod(SwitchBaseDLLTrackBox);
    }

    void SwitchBaseDLLTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
