using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;

namespace Component.ULink
{
    /// <summary>
    /// Field writes in one frame: MESSAGE.FIELD, code Code, per write its id (uint32), value
    /// (double) and extra (uint16). The aircraft answers with the same writes when it took them all.
    /// </summary>
    public class FieldSetPacket
    {
        public const byte Code = 4;

        private const int SetLenth = 4 + 8 + 2;

        public FieldSet[] Sets { get; set; } = new FieldSet[0];

        public byte[] Pack => TPLinkHeader.Pack(MESSAGE.FIELD, Code,
            Sets.SelectMany(s => BitConverter.GetBytes(s.id).Concat(BitConverter.GetBytes(s.value)).Concat(BitConverter.GetBytes(s.extra))).ToArray());

        public static FieldSetPacket Decode(byte[] frame)
        {
            var data = TPLinkHeader.Data(frame);
            var sets = new List<FieldSet>();
            for (var i = 0; i + SetLenth <= data.Length; i += SetLenth)
                sets.Add(new FieldSet { id = BitConverter.ToUInt32(data, i), value = BitConverter.ToDouble(data, i + 4), extra = BitConverter.ToUInt16(data, i + 12) });
            return new FieldSetPacket { Sets = sets.ToArray() };
        }
    }
}
