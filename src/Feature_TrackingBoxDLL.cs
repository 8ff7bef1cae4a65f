using UnityEngine;

public class Feature_TrackingBoxDLL : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.RADAR_DLL);
        SingletonManager.Instance.AttachMethod(SwitchDllTrackBox);
    }

    void SwitchDllTrackBox()
    {
        SwitchBaseTrackBox();
    }
}
