using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;

namespace Component.Transact
{
    public class TransactSetField : TransactBase
    {
        public TransactSetField(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "设置字段";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        /// <summary>
        /// This always reads true and the setter discards its value, so Step2 always saves the
        /// fields to the flash.
        /// </summary>
        public bool Save2Flash
        {
            get { return true; }
            set { }
        }
       
        /// <summary>
        /// Sets what the transaction writes; BeginTransact then runs it.
        /// </summary>
        public void SetField(uint field, object value)
        {
            this.SetField(new[] { field }, new[] { value });
        }

        public void SetField(uint[] field, object[] value)
        {
            _fieldIds = field;
            _fieldVals = value;
        }

        private uint[] _fieldIds;
        private object[] _fieldVals;

        public uint[] FieldIds
        {
            get { return _fieldIds; }
        }

        public object[] FieldVals
        {
            get { return _fieldVals; }
        }

       
        void Step0(bool bRetry)
        {
            this.SendFieldSet(bRetry);
        }

        void SendFieldSet(bool bRetry)
        {
            List<byte> ps = new List<byte>();

            // Every field goes in the one packet: field id, size, value.
            for (int i = 0; i < _fieldIds.Length; i++)
            {
                // A value the field can't take (or an unknown field) throws here, and the
                // transaction ends with the exception's message; nothing is sent.
                byte[] a = AttachUav.UObjAdmin.FieldVal2Bytes(_fieldIds[i], _fieldVals[i])
                    ?? throw new ArgumentException($"未知字段0x{_fieldIds[i]:X8}.");

                ps.AddRange(BitConverter.GetBytes(_fieldIds[i]));
                ps.Add((byte)a.Length);
                ps.AddRange(a);
            }

            this.SendRequest(MESSAGE.FIELD, (byte)LinkDef.SubFieldCmd.Write, ps.ToArray(), SendFieldSet, rsp => Step2(false), "设置失败");
        }
        void Step2(bool bRetry)
        {
            if (!this.Save2Flash)
            {
                this.NotifySuccess();
                return;
            }
            this.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Save2Flash, null, Step2, rsp => this.NotifySuccess(), "设置失败");
        }
    }
}
