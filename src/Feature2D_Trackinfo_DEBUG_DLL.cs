public class Feature2D_Trackinfo_DEBUG_DLL : BaseTrackInfo
{
    void Start()
    {
        InitTrackBoxInfo(6);
        SingletonManager.Instance.AttachMethod(OnChangeTrack_DEBUG_DLL);
    }

    void OnChangeTrack_DEBUG_DLL()
    {
        SwitchTrackingBoxInfo();
    }
}
