using System;
using System.Linq;

namespace Component.ULink
{
    /// <summary>
    /// A waypoint of a mission in Pack: the mission's id (uint32), the waypoint's index (uint16),
    /// then its command frame.
    /// </summary>
    public class MissionItemPacket
    {
        public const int HeadLenth = 6;

        public byte[] Pack { get; set; }

        public static byte[] Make(uint misId, int index, byte[] frame) =>
            BitConverter.GetBytes(misId).Concat(BitConverter.GetBytes((ushort)index)).Concat(frame).ToArray();
    }
}
