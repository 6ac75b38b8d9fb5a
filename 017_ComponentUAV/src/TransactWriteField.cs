/*
 * Builds one write request per field and, when asked, a final save-to-flash command.
 * TransactRequest sends them in order. Each OK answer copies the written value into the ground's
 * object table, so the table changes only for fields the aircraft accepted.
 */
using System;
using System.Linq;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// Writes fields of the aircraft, one request per field, then saves them to its flash when
    /// asked; a written value is also set in the ground's object table.
    /// </summary>
    public class TransactWriteField : TransactRequest
    {
        private readonly bool _mSave2Flash;

        public TransactWriteField(UAVItem aItem, uint[] fieldIds, object[] fieldVals, bool save2Flash) : base(aItem, "写入字段")
        {
            FieldIds = fieldIds;
            FieldVals = fieldVals;
            _mSave2Flash = save2Flash;
            TransKind = TransType.SEND;
        }

        public uint[] FieldIds { get; }

        public object[] FieldVals { get; }

        /// <summary>
        /// One extra request when saving. With 2 fields and save2Flash, the count is 3, and index 2
        /// is the save command.
        /// </summary>
        protected override int RequestCount => FieldIds.Length + (_mSave2Flash ? 1 : 0);

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            if (index == FieldIds.Length)
            {
                msg = MESSAGE.CMD;
                code = (byte)LinkDef.SubCmd.Save2Flash;
                return null;
            }
            msg = MESSAGE.FIELD;
            code = (byte)LinkDef.SubFieldCmd.Write;
            var value = AttachUav.UObjAdmin.FieldVal2Bytes(FieldIds[index], FieldVals[index])
                        ?? throw new ArgumentException($"未知字段0x{FieldIds[index]:X8}.");
            // Frame data is the field id as 4 bytes in the machine's byte order, one length byte,
            // then the value bytes.
            return BitConverter.GetBytes(FieldIds[index]).Concat(new[] { (byte)value.Length }).Concat(value).ToArray();
        }

        protected override void Answer(int index, byte[] data)
        {
            // The save command's index has no field, so nothing is stored for it.
            if (index < FieldIds.Length)
                AttachUav.UObjAdmin.SetValue(FieldIds[index], AttachUav.UObjAdmin.FieldVal2Bytes(FieldIds[index], FieldVals[index]), 0);
        }
    }
}
