/*
 * Reads the given field ids from the aircraft in order. Request i sends field i's id as four bytes
 * under FIELD/Read, and Answer checks that reply and stores its value.
 */
using System;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// Reads fields of the aircraft into its object table, one request per field.
    /// </summary>
    public class TransactReadField : TransactRequest
    {
        public TransactReadField(UAVItem aItem, uint[] fieldIds) : base(aItem, "读取字段")
        {
            FieldIds = fieldIds;
        }

        public uint[] FieldIds { get; }

        protected override int RequestCount => FieldIds.Length;

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            msg = MESSAGE.FIELD;
            code = (byte)LinkDef.SubFieldCmd.Read;
            return BitConverter.GetBytes(FieldIds[index]);
        }

        protected override void Answer(int index, byte[] data)
        {
            // The reply must echo the 4-byte id, give a length byte at offset 4, and hold that
            // many value bytes from offset 5 (length 2 needs 7 bytes). Anything else, or a refused
            // SetValue, throws.
            if (data.Length < 5 || BitConverter.ToUInt32(data, 0) != FieldIds[index] || data.Length < 5 + data[4]
                || !AttachUav.UObjAdmin.SetValue(FieldIds[index], data, 5))
                throw new InvalidOperationException($"字段0x{FieldIds[index]:X8}的回复无效.");
        }
    }
}
