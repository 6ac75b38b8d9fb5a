using System;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;

namespace Component.Transact
{
    public class TransactSetExSetting: TransactBase
    {
        public TransactSetExSetting(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "设置参数";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        private int id;
        private int val;

        void Step0(bool bRetry)
        {
            // The id is the setting's field id (ExtSetting.Id); the value takes that field's size.
            byte[] value = AttachUav.UObjAdmin.FieldVal2Bytes((uint)id, val)
                ?? throw new ArgumentException($"未知字段0x{id:X8}.");
            byte[] pkt = BitConverter.GetBytes(id).Concat(new[] { (byte)value.Length }).Concat(value).ToArray();

            this.SendRequest(MESSAGE.FIELD, (byte)LinkDef.SubFieldCmd.Write, pkt, Step0, Step1, "failed");
        }

        void Step1(byte[] pktr)
        {
            this.NotifySuccess();
        }

        /// <summary>
        /// Sets what the transaction writes; BeginTransact then runs it.
        /// </summary>
        public void SetSetting(int id,int val)
        {
            this.id = id;
            this.val = val;
        }
    }
}
