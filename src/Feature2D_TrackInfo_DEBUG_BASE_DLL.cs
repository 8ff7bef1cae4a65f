/// <summary>
/// Binds the DEBUG_BASE_DLL slot at start and attaches a label-display toggle to SingletonManager.
/// </summary>
public class Feature2D_TrackInfo_DEBUG_BASE_DLL : BaseTrackInfo
{
    void Start()
    {
        InitTrackBoxInfo((int)DataSpace.TrackTypes.DEBUG_BASE_DLL);
        SingletonManager.Instance.AttachMethod(OnChangeTrack_DEBUG_BASE_DLL);
    }

    void OnChangeTrack_DEBUG_BASE_DLL()
    {
        SwitchTrackingBoxInfo();
    }
    
}
