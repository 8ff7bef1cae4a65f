/*
 * Shows the five fields of one UdpCounter (packets received, lost and duplicated, frames received
 * and lost) in five Text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PacketCountProperty : MonoBehaviour
{
    public Text text_recvPacketTotal;

    public Text text_recvPacketLost;

    public Text text_recvPacketDuplicate;

    public Text text_recvFrameTotal;

    public Text text_recvFrametLost;

     /// <summary>
     /// Adding "" turns each counter into its default text form. Labels change only when this is
     /// called.
     /// </summary>
     public void SetPacketCountInfo( DataSpace.UdpCounter udpCounter)
    {
        text_recvPacketTotal.text = udpCounter.recvPacketTotal+"";
        text_recvPacketLost.text = udpCounter.recvPacketLost + "";
        text_recvPacketDuplicate.text = udpCounter.recvPacketDuplicate + "";
        text_recvFrameTotal.text = udpCounter.recvFrameTotal + "";
        text_recvFrametLost.text = udpCounter.recvFrametLost + "";
    }
}
