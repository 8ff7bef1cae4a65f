using UnityEngine;

public class Feature_TrackingBoxGhost : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)DataSpace.TrackTypes.GHOST);
        SingletonManager.Instance.AttachMethod(SwitchGhostTrackBox);
    }

    void SwitchGhostTrackBox()
    {
        SwitchBaseTrackBox();
    }
    
}
