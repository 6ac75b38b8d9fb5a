using System;
using System.Linq;
using Component.TPLinkNS;

namespace Component.ULink
{
    /// <summary>
    /// Sets one parameter of the aircraft: MESSAGE.FIELD, code Code, the parameter id (uint16) and
    /// its value (int32). The aircraft answers with the same when it took it.
    /// </summary>
    public class SetParamPacket
    {
        public const byte Code = 3;

        public ushort id;
        public int value;

        public byte[] Encode() => TPLinkHeader.Pack(MESSAGE.FIELD, Code, BitConverter.GetBytes(id).Concat(BitConverter.GetBytes(value)).ToArray());

        public static SetParamPacket Decode(byte[] frame)
        {
            var data = TPLinkHeader.Data(frame);
            return data.Length < 6 ? null : new SetParamPacket { id = BitConverter.ToUInt16(data, 0), value = BitConverter.ToInt32(data, 2) };
        }
    }
}
