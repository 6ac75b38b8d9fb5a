/*
 * Runs a return-to-launch send transaction for one aircraft over its data link. SetPara stores the
 * target position and, once the function status begins, resets m_nStep to 0 and calls
 * ExecNextStep. Step0 sends the opening request. Step1 finds the owned drone whose requested
 * return intent matches that position and sends its mission summary. Step2 waits for every listed
 * drone to finish, then appends the closing request to the total command and sends it with an echo
 * check.
 */
using System;
using System.Linq;
using Component.UAV;
using Component.UObj;
using Component.Share;
using Component.Mission;
using Component.GIS;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactSetRTL : TransactBase
    {
        public TransactSetRTL(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "返航";
            TransKind = TransType.SEND;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetPara(AbsPos pos)
        {
            // Stored under "Pos" so that Step1, which runs later, can read it back and cast it to
            // AbsPos.
            base.FileDirectory.Var("Pos", pos);
            base.FilePath = "TransactSetRTL";
            base.BindPrefix = "TransactSetRTL";
            this.BeginSetFunctionStatus(() =>
            {
                this.m_nStep = 0;
                this.ExecNextStep(true);
            });
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            this.SendTransactCmd(
                new Message_SetRTL_0_REQ()
                {
                }, 60, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            var pos = (AbsPos)this.FileDirectory.Var("Pos").AsObj;

            // IntentParam6 carries longitude and IntentParam5 latitude. A drone matches only when
            // its requested return intent was for exactly this position and it belongs to the
            // current OpKey.
            ObjList = this.m_CmdTarget.UObjDB.GetUObjByFields(
                new NameValueArray()
                {
                    new NameValue("UAVTYPE", UAVTYPE.Drone),
                    new NameValue("Intent", (byte)eIntent.ReturnToLaunch),
                    new NameValue("IntentStatus", (byte)eIntentStatus.Requested),
                    new NameValue("IntentParam6", pos.LLA.Lon),
                    new NameValue("IntentParam5", pos.LLA.Lat),
                    new NameValue("IntentParam7", pos.LLA.Height),
                    new NameValue("OwnerKey", this.m_CmdTarget.OpKey)
                },
                bMixIP: true);
            MissionSummary_Cmd cmd = ObjList.Cast<IUObj_Drone>().Select(x => x.D_MissionSummary).FirstOrDefault();
            // Null when no object matched; the transaction then ends in failure instead of sending
            // anything.
            if (cmd == null)
            {
                this.Exception = new TransactException((int)eExceptionCode.Transact, "控制身份可能发生过变更，或者没有找到符合条件的无人机");
                this.EndSetFunctionStatus(false);
                return;
            }
            cmd.timeFlySec = 1000000;
            this.SendTransactCmd(cmd, 90, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step2(bool bRetry)
        {
            // All on an empty ObjList is true, so the wait passes at once with no drones;
            // otherwise this call only sleeps and sends nothing.
            if (!ObjList.All(x => ((IUObj_Drone)x).D_OpStatus.Status == OpStatus.eStatus.Finished))
            {
                System.Threading.Thread.Sleep(500);
                return;
            }

            this.RetromitTotalCmd_Append(new Message_SetRTL_1_REQ()
            {

            });

            this.SendFieldSet();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SendFieldSet()
        {
            this.SendTransactCmd(this.RetromitTotalCmd, 30, 3, 3, () =>
            {
                return this.SendEchoMsg();
            });
        }
    }
}
