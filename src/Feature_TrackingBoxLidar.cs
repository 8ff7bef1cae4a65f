/*
 * Binds the LIDAR slot and attaches toggle, open and close handlers to SingletonManager.
 */
using DataSpace;
using UnityEngine;

public class Feature_TrackingBoxLidar : BaseTrack
{
    // Start is called before the first frame update
    void Start()
    {
        InitTrackBox((int)TrackTypes.LIDAR);
        SingletonManager.Instance.AttachMethod(SwitchLidarTrackBox);
        // Open and close leave the toggle flag alone, so a toggle after an explicit open still
        // opens.
        SingletonManager.Instance.AttachMethod(OpenLidarTrackBox);
        SingletonManager.Instance.AttachMethod(CloseLidarTrackBox);
    }

    void SwitchLidarTrackBox()
    {
        SwitchBaseTrackBox();
    }
    void OpenLidarTrackBox()
    {
        OpenBaseTrackingBox();
    }

    void CloseLidarTrackBox()
    {
        CloseBaseTrackingBox();
    }

}
