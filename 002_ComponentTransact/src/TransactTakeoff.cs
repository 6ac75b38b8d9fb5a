/*
 * Runs a takeoff authorization as a send transaction. Once the function status begins, stepping
 * starts from m_nStep 0. Step0 sends the first authorization request. Step1 collects the owned
 * created drones into ObjList and sends the second request with their state. Step2 waits until
 * they all finish, and Step3 compares each created drone's state with its uncreated counterpart
 * before setting StateEnd.
 */
using System;
using System.Linq;
using Component.UAV;
using Component.UObj;
using Component.Share;
using Component.Mission;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactTakeoff : TransactBase
    {
        /// <summary>
        /// The authorization sends neither alt nor speed: the aircraft climbs to its own takeoff
        /// altitude.
        /// </summary>
        public TransactTakeoff(UAVItem aItem, float alt, float speed) : base(aItem, aItem.DataLink)
        {
            Name = "起飞";
            TransKind = TransType.SEND;
            this.BeginSetFunctionStatus(() =>
            {
                this.m_nStep = 0;
                this.ExecNextStep(true);
            });
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            this.SendTransactCmd(new Message_TakeoffAuth_0_REQ()
            {
                eventCode = 0,
                bAthr = 1,
            }, 15, 3, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            ObjList = this.m_CmdTarget.UObjDB.GetUObjByFields(
                new NameValueArray()
                {
                    new NameValue("UAVTYPE", UAVTYPE.Drone),
                    new NameValue("Created", true),
                    new NameValue("OwnerKey", this.m_CmdTarget.OpKey),
                },
                bMixIP: true);
            // With no created drone owned by OpKey, the step throws instead of sending.
            if (!ObjList.Any())
            {
                throw new TransactException((int)eExceptionCode.Transact, "没有已设置的无人机");
            }
            this.SendTransactCmd(new Message_TakeoffAuth_1_REQ()
            {
                bAthr = 1,
                timeLeftSec = 1000000000,
                state = (uint)ObjList.Cast<IUObj_Drone>().Select(x => x.D_State.State).FirstOrDefault(x => x != 0xFFFFFFFF)
            }, 15, 3, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step2(bool bRetry)
        {
            // Sleeps and returns without sending until every drone in ObjList reports Finished.
            if (!ObjList.All(x => ((IUObj_Drone)x).D_OpStatus.Status == OpStatus.eStatus.Finished))
            {
                System.Threading.Thread.Sleep(500);
                return;
            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step3(bool bRetry)
        {
            bool bfail = false;
            var list2 = this.m_CmdTarget.UObjDB.GetUObjByFields(
                new NameValueArray()
                {
                    new NameValue("UAVTYPE", UAVTYPE.Drone),
                    new NameValue("Created", false),
                    new NameValue("OwnerKey", this.m_CmdTarget.OpKey),
                },
                bMixIP: true);

            // Only created drones whose state is not 0xFFFFFFFF and that have an uncreated object
            // with the same SN and InstId are checked.
            foreach (var uobj in ObjList.Where(x =>((IUObj_Drone)x).D_State.State != 0xFFFFFFFF && 
                list2.Any(y => ((IUObj_Drone)y).D_Identity.SN == ((IUObj_Drone)x).D_Identity.SN &&
                ((IUObj_Drone)y).D_Identity.InstId == ((IUObj_Drone)x).D_Identity.InstId))
            )
            {
                var input = (IUObj_Drone)list2.FirstOrDefault(x => ((IUObj_Drone)x).D_Identity.SN == ((IUObj_Drone)uobj).D_Identity.SN &&
                    ((IUObj_Drone)x).D_Identity.InstId == ((IUObj_Drone)uobj).D_Identity.InstId);
                if (input == null)
                {
                    throw new TransactException((int)eExceptionCode.Transact, "控制身份可能发生过变更，或者没有找到符合条件的无人机");
                }
                // A state whose low byte is 0xF1 or more is accepted when the created drone's
                // state is 16 above it. For example, input 0x1F2 passes against 0x202, since 0x1F2
                // + 0x10 = 0x202.
                if ((uint)input.FieldsTable["State"].AsObj % 0x100 >= 0xF1 && ((IUObj_Drone)uobj).D_State.State - 16 == (uint)input.FieldsTable["State"].AsObj)
                {
                    continue;
                }
                else
                {
                    // Otherwise only an exact match passes; any other state marks failure and
                    // stops the loop.
                    if ((uint)input.FieldsTable["State"].AsObj == ((IUObj_Drone)uobj).D_State.State)
                    {
                        continue;
                    }
                    bfail = true;
                    break;
                }
            }
            // One mismatch refuses takeoff and ends the function status in failure; StateEnd is
            // set only when every checked drone passes.
            if (bfail)
            {
                this.Exception = new TransactException((int)eExceptionCode.Transact, "拒绝起飞，不满足条件");
                this.EndSetFunctionStatus(false);
                return;
            }
            StateEnd = true;
        }
    }
}
