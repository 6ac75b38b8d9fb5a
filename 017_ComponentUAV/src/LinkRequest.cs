using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// One request on a link and the frames that answer it: those that come back with the same
    /// message (and, for pass-through bytes, on the same channel).
    /// </summary>
    internal static class LinkRequest
    {
        /// <summary>
        /// Sends the frame and takes its answers: the first within firstMs, each further one within
        /// nextMs of the one before, as long as more says another is to come. No answer gives an
        /// empty list.
        /// </summary>
        public static List<byte[]> Ask(TPLink link, byte[] frame, int firstMs, int nextMs, Func<byte[], bool> more, Action<byte[]> send = null)
        {
            var answers = new BlockingCollection<byte[]>();
            PacketHandler onPacket = (lnk, packet, len) =>
            {
                // The packet is the frame without its sync word: message, code, length, data.
                if (packet[0] == frame[2] && (packet[0] != (byte)MESSAGE.DATA_AP || packet[1] == frame[3]))
                    answers.Add(Frame(packet));
            };
            link.PacketReceived += onPacket;
            try
            {
                (send ?? link.SendTo)(frame);
                var list = new List<byte[]>();
                while (answers.TryTake(out var answer, list.Count == 0 ? firstMs : nextMs))
                {
                    list.Add(answer);
                    if (!more(answer)) break;
                }
                return list;
            }
            finally
            {
                link.PacketReceived -= onPacket;
            }
        }

        /// <summary>
        /// The whole frame of a packet: the sync word before it.
        /// </summary>
        private static byte[] Frame(byte[] packet)
        {
            var frame = new byte[packet.Length + 2];
            frame[0] = frame[1] = TPLinkHeader.Sync;
            Buffer.BlockCopy(packet, 0, frame, 2, packet.Length);
            return frame;
        }
    }
}
