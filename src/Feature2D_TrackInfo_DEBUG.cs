/// <summary>
/// Binds the DEBUG slot and attaches a label-display toggle to SingletonManager.
/// </summary>
public class Feature2D_TrackInfo_DEBUG : BaseTrackInfo
{
    void Start()
    {
        InitTrackBoxInfo((int)DataSpace.TrackTypes.DEBUG);
        SingletonManager.Instance.AttachMethod(OnChangeTrack_DEBUG);
    }

    void OnChangeTrack_DEBUG()
    {
        SwitchTrackingBoxInfo();
    }
    
}
