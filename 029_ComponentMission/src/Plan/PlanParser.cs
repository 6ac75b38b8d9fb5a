using System;
using System.Linq;

namespace Component.Mission.Plan
{
    /// <summary>
    /// The mission as the aircraft streams it (TransactGetMission): a head of HeadLenth bytes (the
    /// waypoint count as uint16, then 1 when each waypoint is a whole 36-byte frame or 0 for the
    /// 24-byte one), then per waypoint ItemHeadLenth bytes (its index as uint16, its frame size in
    /// the last byte) and its frame. A part of the stream comes as its offset (uint16) and bytes.
    /// </summary>
    public static class PlanParser
    {
        public const int HeadLenth = 23 + 19;

        public const int ItemHeadLenth = 19 + 1;

        /// <summary>
        /// Whether the waypoint is a whole frame with its position block, 36 bytes, not the 24-byte
        /// one, whose frame ends after byte 23.
        /// </summary>
        public static bool IsGeocoded(Waypoint wp) => wp.Geocoded;

        /// <summary>
        /// Puts one part of the stream into the waypoints: a part with the head makes them anew
        /// when their count differs, and each frame byte in the part overwrites that byte of its
        /// waypoint.
        /// </summary>
        public static Waypoint[] OverloadMissionItem(Waypoint[] items, byte[] part)
        {
            int offset = BitConverter.ToUInt16(part, 0);
            var bytes = part.Skip(2).ToArray();
            if (offset == 0 && bytes.Length >= 3 && (items == null || items.Length != BitConverter.ToUInt16(bytes, 0)))
                items = Enumerable.Range(0, BitConverter.ToUInt16(bytes, 0)).Select(i => new Waypoint { Geocoded = bytes[2] != 0 }).ToArray();
            if (items == null || items.Length == 0) return items ?? new Waypoint[0];

            var geocoded = IsGeocoded(items[0]);
            var size = geocoded ? 36 : 24;
            for (var k = Math.Max(0, (offset - HeadLenth) / (ItemHeadLenth + size)); k < items.Length; k++)
            {
                var start = HeadLenth + k * (ItemHeadLenth + size) + ItemHeadLenth;
                if (start >= offset + bytes.Length) break;
                var frame = items[k].GetBytes();
                for (var p = Math.Max(start, offset); p < Math.Min(start + size, offset + bytes.Length); p++)
                    frame[p - start] = bytes[p - offset];
                items[k].SetBytes(frame);
            }
            return items;
        }
    }
}
