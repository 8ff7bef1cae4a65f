using System;
using Google.Protobuf;
using Google.Protobuf.Collections;

namespace PacketData
{
    public static class DataSub
    {
        /// <summary>
        /// Replaces the packets with the frame's bytes cut into numbered pieces of at most packetSize
        /// bytes, each carrying the frame id, its index and the number of pieces.
        /// </summary>
        public static void PacketDataSub(RepeatedField<DataPacket> packets, int frameId, byte[] data, int packetSize)
        {
            packets.Clear();
            int packetCount = (data.Length + packetSize - 1) / packetSize;
            for (int i = 0; i < packetCount; i++)
            {
                DataPacket packet = new DataPacket();
                packet.FrameId = frameId;
                packet.PacketIndex = i;
                packet.PacketCount = packetCount;
                packet.Payload = ByteString.CopyFrom(data, i * packetSize, Math.Min(packetSize, data.Length - i * packetSize));
                packets.Add(packet);
            }
        }
    }
}
