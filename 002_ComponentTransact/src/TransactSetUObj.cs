using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactSetUObj : TransactBase
    {
        public TransactSetUObj(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "写入对象";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        /// <summary>
        /// Read in Step1 after the changed objects are written; when true, a save to the flash
        /// follows.
        /// </summary>
        public Boolean Save2Flash
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get;
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetUObj(UObjBase uobj)
        {
            this.SetUObj(new List<UObjBase>() { uobj });
        }
        /// <summary>
        /// Sets the objects to write; BeginTransact then runs the transaction. At least one
        /// object is required.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetUObj(IEnumerable<UObjBase> uobjs)
        {
            _uobjs = uobjs.ToArray();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public UObjBase GetUObj(String name, int instId)
        {
            // Returns the first object with this name and instance, or null if there is none.
            return _uobjs.FirstOrDefault(x => x.UObjName == name && x.InstId == instId);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public UObjBase[] GetUObj()
        {
            return _uobjs;
        }

        private UObjBase[] _uobjs;
        private readonly List<byte[]> OnBoard = new List<byte[]>();
        private List<UObjBase> send;

        /// <summary>
        /// An object as it travels: type id, instance (uint16), then its members in id order.
        /// </summary>
        public static byte[] Pack(UObjBase uobj)
        {
            byte[] data = new[] { uobj.TypeId }.Concat(BitConverter.GetBytes(uobj.InstId)).Concat(new byte[uobj.Size]).ToArray();
            int offset = 3;
            for (byte memId = 0; memId < uobj.Meta.MemCnt; memId++)
            {
                uobj.GetValue(memId, data, offset);
                offset += uobj.Meta.MemSize[memId];
            }
            return data;
        }

        /// <summary>
        /// Reads what the aircraft holds of each object, one after another.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            UObjBase uobj = _uobjs[OnBoard.Count];
            base.SendRequest(MESSAGE.UOBJ, (byte)LinkDef.SubUObjCmd.Read, Pack(uobj).Take(3).ToArray(), Step0, rsp =>
            {
                OnBoard.Add(rsp);
                if (OnBoard.Count < _uobjs.Length)
                    Step0(false);
                else
                    Step1(false);
            }, "读取对象失败");
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            // Only objects that differ from what the aircraft holds are written; if the input
            // holds the same object twice, it is written once.
            List<UObjBase> uobjbaseList = _uobjs.Where((x, i) => !Pack(x).SequenceEqual(OnBoard[i])).Distinct().ToList();

            // When there is nothing to write, the transaction ends without sending.
            if (!uobjbaseList.Any())
            {
                StepInfo = "无需写入";
                NotifySuccess();
                return;
            }

            send = new List<UObjBase>();
            int nCC = 0;
            while (true)
            {
                if (uobjbaseList.Count <= 0) break;
                var _uobj = uobjbaseList[0];
                uobjbaseList.RemoveAt(0);
                List<UObjBase> RetromitTotalCmd = new List<UObjBase>() { _uobj };
                foreach (var _uobj2 in uobjbaseList)
                {
                    RetromitTotalCmd.Add(_uobj2);
                }
                send.AddRange(RetromitTotalCmd.Where(x => !send.Contains(x)));
                nCC++;
                // At most five rounds; the first already takes every object.
                if (nCC >= 5) break;
            }

            Step2(false);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step2(bool bRetry)
        {
            if (part < send.Count)
            {
                base.SendRequest(MESSAGE.UOBJ, (byte)LinkDef.SubUObjCmd.Write, Pack(send[part]), Step2, rsp =>
                {
                    Percent = ++part * 100 / send.Count;
                    Step2(false);
                }, "写入对象失败");
            }
            else if (this.Save2Flash)
            {
                base.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Save2Flash, null, Step2, rsp =>
                {
                    StepInfo = "已保存";
                    NotifySuccess();
                }, "保存参数失败");
            }
            else
            {
                NotifySuccess();
            }
        }

        private int part;
    }
}
