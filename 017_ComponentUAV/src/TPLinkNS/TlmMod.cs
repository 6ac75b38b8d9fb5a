using System;
using System.Collections.Generic;
using System.IO;
using Component.Share;

namespace Component.TPLinkNS
{
    /// <summary>
    /// Telemetry record files: records one after another, each Time (uint32 ms), Utc (int64,
    /// DateTime.ToBinary), TlmLen (uint16) and the TlmLen bytes of Tlm (see TlmRcrd).
    /// </summary>
    public static class TlmMod
    {
        /// <summary>
        /// The record of a MESSAGE.TLM packet (message byte first): its code, length and text,
        /// and their CRC16.
        /// </summary>
        public static TlmRcrd Record(byte[] packet, DateTime utc, uint time)
        {
            var len = packet.Length - 1;
            var tlm = new byte[len + 2];
            Buffer.BlockCopy(packet, 1, tlm, 0, len);
            var crc = CRC16.Calc(tlm, 0, len);
            tlm[len] = (byte)crc;
            tlm[len + 1] = (byte)(crc >> 8);
            return new TlmRcrd { TlmType = (LinkDef.TlmType)tlm[0], Tlm = tlm, TlmLen = tlm.Length, Utc = utc, Time = time };
        }

        /// <summary>
        /// Reads every whole record of the file; a record whose CRC16 does not check is skipped,
        /// and a cut-off last record ends the list.
        /// </summary>
        public static IEnumerable<TlmRcrd> Load(string path)
        {
            var list = new List<TlmRcrd>();
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                var stream = reader.BaseStream;
                while (stream.Length - stream.Position >= 14)
                {
                    var time = reader.ReadUInt32();
                    var utc = DateTime.FromBinary(reader.ReadInt64());
                    var len = reader.ReadUInt16();
                    var tlm = reader.ReadBytes(len);
                    if (tlm.Length < len) break;
                    if (len < 4 || CRC16.Calc(tlm, 0, len) != 0) continue;
                    list.Add(new TlmRcrd { TlmType = (LinkDef.TlmType)tlm[0], Tlm = tlm, TlmLen = len, Utc = utc, Time = time });
                }
            }
            return list;
        }
    }
}
