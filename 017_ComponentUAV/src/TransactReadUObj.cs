/*
 * Reads whole objects from the aircraft, one request per object in array order. Each request sends
 * the object's head under UOBJ/Read. Each reply is checked against the object's type and instance,
 * then unpacked member by member into the object. With a setting file, the table is saved after
 * the last object's reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// Reads whole objects of the aircraft, one request per object; with a setting file, the
    /// settings are saved to it once all are read.
    /// </summary>
    public class TransactReadUObj : TransactRequest
    {
        private readonly string _mSettingFile;

        public TransactReadUObj(UAVItem aItem, IEnumerable<UObjBase> uobjs, string settingFile = null) : base(aItem, "读取对象")
        {
            UObjs = uobjs.ToArray();
            _mSettingFile = settingFile;
        }

        public UObjBase[] UObjs { get; }

        protected override int RequestCount => UObjs.Length;

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            msg = MESSAGE.UOBJ;
            code = (byte)LinkDef.SubUObjCmd.Read;
            return TransactWriteUObj.Head(UObjs[index]);
        }

        protected override void Answer(int index, byte[] data)
        {
            var uobj = UObjs[index];
            // Reply layout is type id at byte 0, a 16-bit instance id at bytes 1–2, then at least
            // Size bytes of member data.
            if (data.Length < 3 + uobj.Size || data[0] != uobj.TypeId || BitConverter.ToUInt16(data, 1) != uobj.InstId)
                throw new InvalidOperationException($"对象{uobj.UObjName}的回复无效.");
            var offset = 3;
            // Members are unpacked in id order, each advancing offset by its size; for sizes 4 and
            // 2, the reads start at offsets 3 and 7.
            for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
            {
                uobj.SetValue(memId, data, offset);
                offset += uobj.Meta.MemSize[memId];
            }
            // The save happens only in the last index's Answer, so it follows every earlier read.
            if (index == UObjs.Length - 1 && _mSettingFile != null)
                AttachUav.UObjAdmin.SaveSetting(_mSettingFile);
        }
    }
}
