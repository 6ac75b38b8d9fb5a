using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// Writes whole objects to the aircraft, one request per object, then saves them to its
    /// flash when asked. An object travels as type id, instance (uint16) and its members in id
    /// order, each MemSize bytes.
    /// </summary>
    public class TransactWriteUObj : TransactRequest
    {
        private readonly bool _mSave2Flash;

        public TransactWriteUObj(UAVItem aItem, IEnumerable<UObjBase> uobjs, bool save2Flash) : base(aItem, "写入对象")
        {
            UObjs = uobjs.ToArray();
            _mSave2Flash = save2Flash;
            TransKind = TransType.SEND;
        }

        public UObjBase[] UObjs { get; }

        protected override int RequestCount => UObjs.Length + (_mSave2Flash ? 1 : 0);

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            if (index == UObjs.Length)
            {
                msg = MESSAGE.CMD;
                code = (byte)LinkDef.SubCmd.Save2Flash;
                return null;
            }
            msg = MESSAGE.UOBJ;
            code = (byte)LinkDef.SubUObjCmd.Write;
            var uobj = UObjs[index];
            var data = Head(uobj).Concat(new byte[uobj.Size]).ToArray();
            var offset = 3;
            for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
            {
                uobj.GetValue(memId, data, offset);
                offset += uobj.Meta.MemSize[memId];
            }
            return data;
        }

        internal static byte[] Head(UObjBase uobj) => new[] { uobj.TypeId }.Concat(BitConverter.GetBytes(uobj.InstId)).ToArray();
    }
}
