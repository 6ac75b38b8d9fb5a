/*
 * Writes the changed fields of a batch of same-type objects to an aircraft. SetUObj checks that
 * the objects share one UAVTYPE, stores them in FileDirectory and starts stepping from m_nStep 0;
 * GetUObj reads that stored array back. Step0 sends the reset total command. Step1 rejects the
 * batch if any object was not set here or has expired. It then diffs each matching database object
 * against its new version and sends the diffs in shrinking groups through an echo wait, optionally
 * followed by a flash save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using Component.UObj;
using Component.Share;
using Component.Mission;
using Component.GIS;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactSetUObj : TransactBase
    {
        public TransactSetUObj(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "写入对象";
            TransKind = TransType.SEND;
        }

        /// <summary>
        /// Read in Step1 after the field writes; when true, a ControlSave control request is sent.
        /// </summary>
        public Boolean Save2Flash
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return (Boolean)base.FileDirectory.Var("_Save").AsObj; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { base.FileDirectory.Var("_Save", value); }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetUObj(UObjBase uobj)
        {
            this.SetUObj(new List<UObjBase>() { uobj });
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetUObj(IEnumerable<UObjBase> uobjs)
        {
            // Each object's type is compared with the first one's, so mixed types throw before
            // anything is stored. At least one object is needed, because _uobjs[0] is read below.
            if (uobjs.Any(x => (UAVTYPE)x.FieldsTable["UAVTYPE"].AsObj != (UAVTYPE)uobjs.First().FieldsTable["UAVTYPE"].AsObj))
            {
                throw new TransactException((int)Share.eExceptionCode.Illegal, "缓存数据只支持相同类型UObj");
            }
            UObjBase[] _uobjs = uobjs.ToArray();

            base.FileDirectory.Var("UObjs", _uobjs);
            base.FilePath = "TransactSetUObj" + ((UAVTYPE)_uobjs[0].FieldsTable["UAVTYPE"].AsObj).ToString().Substring(0, 2);

            base.FilePath = "TransactSetUObj";
            base.BindPrefix = "TransactSetUObj";
            this.BeginSetUObjStatus(() =>
            {
                this.m_nStep = 0;
                this.ExecNextStep(true);
            });
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public UObjBase GetUObj(String name, int instId)
        {
            UObjBase[] _uobjs = (UObjBase[])base.FileDirectory.Var("UObjs").AsObj;
            // Matches on both _Name and _InstId and returns null when none match.
            return _uobjs.FirstOrDefault(x => x.FieldsTable["_Name"].AsString == name && x.FieldsTable["_InstId"].AsInt == instId);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public UObjBase[] GetUObj()
        {
            return (UObjBase[])base.FileDirectory.Var("UObjs").AsObj;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            this.RetromitTotalCmd_Set(0);
            base.SendTransactCmd(this.RetromitTotalCmd, 60, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            UObjBase[] _uobjs = (UObjBase[])base.FileDirectory.Var("UObjs").AsObj;
            // Every object must be set here or be a Scout32KeyPoint, and its CTimeSpan must not
            // exceed ExpirationSec; a single failure ends the whole transaction.
            if (_uobjs.Any(x => !(x.SetByCS || x is IUObj_Scout32KeyPoint) ||
                x.CTimeSpan > x.ExpirationSec))
            {
                this.Exception = new TransactException((int)eExceptionCode.Transact, "存在过期数据或者Server写入数据");
                this.EndSetUObjStatus(false);
                return;
            }

            ObjList = this.m_CmdTarget.UObjDB.GetUObjByFields(
                new NameValueArray()
                {
                    new NameValue("UAVTYPE", (UAVTYPE)_uobjs[0].FieldsTable["UAVTYPE"].AsObj),
                    new NameValue("OwnerKey", this.m_CmdTarget.OpKey),
                },
                bMixIP: true);

            // Keeps only database objects that have _Name and _InstId and pair with some input
            // object on both, so only existing instances are written.
            ObjList = ObjList.Where(x => x.FieldsTable.ContainsKey("_Name") && x.FieldsTable.ContainsKey("_InstId") &&
                _uobjs.Any(y => y.FieldsTable["_Name"].AsString == x.FieldsTable["_Name"].AsString &&
                y.FieldsTable["_InstId"].AsInt == x.FieldsTable["_InstId"].AsInt)).ToList();
            
            List<UObjBase> uobjbaseList = new List<UObjBase>();
            foreach (var uobj_old in ObjList)
            {
                // LastOrDefault makes a later duplicate in the input win over an earlier one.
                UObjBase uobj = _uobjs.LastOrDefault(x => x.FieldsTable["_Name"].AsString == uobj_old.FieldsTable["_Name"].AsString &&
                    x.FieldsTable["_InstId"].AsInt == uobj_old.FieldsTable["_InstId"].AsInt);
                if (uobj is IUObj_Scout32DroneRID)
                {
                    byte[] id = ((byte[])uobj.FieldsTable["id"].AsObj);
                    // RID objects whose id holds no nonzero byte are left out.
                    if (!id.Any(x => x != 0))
                    {
                        continue;
                    }
                }
                uobjbaseList.Add(uobj_old.UObjDiff(uobj));
            }
            if (!uobjbaseList.Any())
            {
                // When nothing is left to write, the step records this exception but calls
                // EndSetUObjStatus without the false flag used for rejections.
                this.Exception = new TransactException((int)eExceptionCode.Transact, (int)eOpCode.UObjDBSet, (int)eState.ReadFlash, "无需写入");
                EndSetUObjStatus();
                return;
            }
            int _step = 0;
            System.Action<bool> _setAction1 = (b) =>
            {
                // Diffs with no field marked IsSet are dropped first.
                uobjbaseList = uobjbaseList.Where(x => x.FieldsTable.Any(y => y.Value.IsSet)).ToList();
                int nCC = 0;
                // Each pass removes the head and sends it with all remaining diffs appended, so
                // the batch shrinks by one. With diffs A, B and C the sends are A+B+C, then B+C,
                // then C. nCC stops the loop after five sends.
                while (true)
                {
                    if (uobjbaseList.Count <= 0) break;
                    var _uobj = uobjbaseList[0];
                    uobjbaseList.RemoveAt(0);
                    this.RetromitTotalCmd_Set(_uobj, 0);
                    foreach (var _uobj2 in uobjbaseList)
                    {
                        this.RetromitTotalCmd_Append(_uobj2, 1);
                    }
                    this.SendEchoCmd(30);
                    nCC++;
                    if (nCC >= 5) break;
                }

                if (this.Save2Flash)
                {
                    this.SendTransactCmd(new UAV.MessageObj()
                    {
                        MsgMethod = (byte)eMsgMethod.Req,
                        MsgType = (byte)eMsgType.Control,
                        MsgClass = (byte)eMsgClass.Control,
                        MsgId = (byte)eMsgId.ControlSave,
                    }, 10, 3);
                }
                // Moving _step to 1 makes the next _execFunc call only send an echo command.
                _step = 1;
                ExecNextStep(true);
            };

            System.Action<bool> _setAction2 = (b) =>
            {
                // A second echo command is sent only when SendEchoMsg returns a message.
                var _cmd = this.SendEchoMsg();
                if (_cmd != null)
                {
                    this.SendEchoCmd(3);
                }
            };
            Func<bool> _execFunc = () =>
            {
                if (_step == 0)
                {
                    this.SendTransactCmd(this.RetromitTotalCmd_Split, 30, 3, 3, (bCheckOnly) =>
                    {
                        // If bCheckOnly is false and the action's method name does not start with
                        // '<', the action runs now and null is returned; otherwise the action
                        // itself is handed back.
                        if ((!(dynamic)bCheckOnly) && !_setAction1.Method.Name.StartsWith("<"))
                        {
                            _setAction1((dynamic)bCheckOnly);
                            return null;
                        }
                        return _setAction1;
                    },
                    (bCheckOnly) =>
                    {
                        if ((!(dynamic)bCheckOnly) && !_setAction2.Method.Name.StartsWith("<"))
                        {
                            _setAction2((dynamic)bCheckOnly);
                            return null;
                        }
                        return _setAction2;
                    });
                    // Commands in RetromitTotalCmdList are numbered upward from 100000; with three
                    // commands they get 100000, 100001 and 100002.
                    int nn = 100000;
                    foreach (var _cmd in this.RetromitTotalCmdList)
                    {
                        _cmd.Cmd.UniqueId = nn;
                        nn++;
                    }
                    return true;
                }
                else
                {
                    this.SendEchoCmd();
                    return true;
                }
            };
            Func<PackageBase, bool> _pkgFilterAction = (recvCmd) =>
            {
                // Only ids above 100000 pass, so in that example 100001 and 100002 are accepted
                // and 100000 is not.
                if (recvCmd.Cmd.UniqueId > 100000) return true;
                return false;
            };
            this.WaitEchoCmd(this.RetromitTotalCmd.Cmd, 10, 3, _execFunc, _pkgFilterAction);
        }
    }
}
