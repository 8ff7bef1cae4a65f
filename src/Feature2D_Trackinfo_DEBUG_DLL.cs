/// <summary>
/// Binds the DEBUG_DLL slot at start and attaches a label-display toggle to SingletonManager.
/// </summary>
public class Feature2D_Trackinfo_DEBUG_DLL : BaseTrackInfo
{
    void Start()
    {
        InitTrackBoxInfo((int)DataSpace.TrackTypes.DEBUG_DLL);
        SingletonManager.Instance.AttachMethod(OnChangeTrack_DEBUG_DLL);
    }

    void OnChangeTrack_DEBUG_DLL()
    {
        SwitchTrackingBoxInfo();
    }
}
