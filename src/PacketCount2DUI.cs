/*
 * Binds six PacketCountProperty panels to the six UdpCounter values held in ManageData's
 * _radarPacketCount: total, point, perception, system, debug and other. ShowPacketCount copies
 * every counter into its panel, and Start registers it with SingletonManager so that object
 * decides when the refresh runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PacketCount2DUI : MonoBehaviour
{
    [Header("totalCounter")]
    public PacketCountProperty totalCounter;
    [Header("pointCounter")]
    public PacketCountProperty pointCounter;
    [Header("perceptionCounter")]
    public PacketCountProperty perceptionCounter;
    [Header("systemCounter")]
    public PacketCountProperty systemCounter;
    [Header("debugCounter")]
    public PacketCountProperty debugCounter;
    [Header("otherCounter")]
    public PacketCountProperty otherCounter;

    // Start is called before the first frame update
    void Start()
    {
      
        // Only registers the refresh here; nothing in this class calls ShowPacketCount itself.
        SingletonManager.Instance.AttachMethod(ShowPacketCount);
    }

    void ShowPacketCount()
    {
        // Each panel reads its counter from the shared singleton at call time, so it shows
        // whatever the data layer last wrote.
        totalCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.totalCounter);
        pointCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.pointCounter);
        perceptionCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.perceptionCounter);
        systemCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.systemCounter);
        debugCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.debugCounter);
        otherCounter.SetPacketCountInfo(Singleton<ManageData>.instance._radarPacketCount.otherCounter);
    }
}
