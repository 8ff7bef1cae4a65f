/// <summary>
/// Feature commands sent through RequestFeatureCommand: each CLOSE is even and its START the next odd
/// number. The numbers are those of DataSpace.Command (FreeDll 0, LoadDll 1 ...); 4 and 5 are the
/// recording pair and 10 to 15 the Z switches SetMultipleTrackBoxProperty sends as raw numbers.
/// </summary>
public enum Command
{
    MLDETECT_CLOSE = 0,      // FreeDll
    MLDETECT_START = 1,      // LoadDll
    TRACKER_CLOSE = 2,       // NoComp
    TRACKER_START = 3,       // ShowComp
    MLBASEDETECT_CLOSE = 6,  // FreeBaseDll
    MLBASEDETECT_START = 7,  // LoadBaseDll
    COLLECTOR_CLOSE = 8,     // StopCollect
    COLLECTOR_START = 9,     // StartCollect
    GHOST_CLOSE = 16,
    GHOST_START = 17,
    LANELINEINFO_CLOSE = 18,
    LANELINEINFO_START = 19
}
