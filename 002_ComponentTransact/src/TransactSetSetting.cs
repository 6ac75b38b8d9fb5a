/*
 * Writes a saved settings file to an aircraft as a send transaction. When the object status
 * begins, the file found by Xssc.GetCfgPath is loaded into the aircraft's UObjAdmin. The total
 * command is then reset, every setting is appended to it, and stepping starts from m_nStep 0.
 * Step00 sends the opening request and Step0 sends the whole settings block with an echo check.
 * Step1 gathers the owned drones into ObjList and sends their insurance seconds, and Step11 and
 * Step2 each wait until those drones finish before sending.
 */
using System.Linq;
using System.Xml;
using Global;
using Component.UAV;
using Component.UObj;
using Component.Share;
using Component.Mission;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactSetSetting : TransactBase
    {
        /// <summary>
        /// The settings are read from settingFile (as NewTransactGetSetting saves them) into the
        /// aircraft's object table when the transaction starts, and make up the settings block.
        /// </summary>
        public TransactSetSetting(UAVItem aItem, string settingFile) : base(aItem, aItem.DataLink)
        {
            Name = "写入设置";
            TransKind = TransType.SEND;
            SettingFile = settingFile;
            this.BeginSetUObjStatus(() =>
            {
                var cfgDoc = new XmlDocument();
                cfgDoc.Load(Xssc.GetCfgPath(SettingFile));
                AttachUav.UObjAdmin.Load(cfgDoc);
                this.RetromitTotalCmd_Set(0);
                foreach (var setting in AttachUav.UObjAdmin.GetSettings())
                    this.RetromitTotalCmd_Append(setting, 1);
                this.m_nStep = 0;
                this.ExecNextStep(true);
            });
        }

        /// <summary>
        /// Read inside the status callback, so the file is loaded when that callback runs rather
        /// than at construction.
        /// </summary>
        public string SettingFile { get; }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step00(bool bRetry)
        {
            this.SendTransactCmd(
                new Message_SetTakeoff_0_REQ()
                {

                }, 60, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            //时段设置无法支持重试，除非Msg3单独协议字段发，因为字段太多
            this.SendTransactCmd(this.RetromitTotalCmd, 240, 3, 3, () =>
            {
                return this.SendEchoMsg();
            });
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            ObjList = this.m_CmdTarget.UObjDB.GetUObjByFields(
                new NameValueArray()
                {
                    new NameValue("UAVTYPE", UAVTYPE.Drone),
                    new NameValue("OwnerKey", this.m_CmdTarget.OpKey),
                },
                bMixIP: true);
            // FirstOrDefault gives the first drone's InsureSec, or 0 when ObjList is empty.
            this.SendTransactCmd(new Message_SetTakeoff_1_REQ() { 
                 insureSec = ObjList.Cast<IUObj_Drone>().Select(x => x.D_State.InsureSec).FirstOrDefault()
            }, 60, 3);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step11(bool bRetry)
        {
            // Sleeps and returns without sending until every drone in ObjList reports Finished; an
            // empty ObjList passes at once.
            if (!ObjList.All(x => ((IUObj_Drone)x).D_OpStatus.Status == OpStatus.eStatus.Finished))
            {
                System.Threading.Thread.Sleep(500);
                return;
            }
            this.SendTransactCmd(this.RetromitTotalCmd2, 30, 3, 3, () =>
            {
                return this.SendEchoMsg();
            });
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step2(bool bRetry)
        {
            // Same wait as Step11 before the last request is sent.
            if (!ObjList.All(x => ((IUObj_Drone)x).D_OpStatus.Status == OpStatus.eStatus.Finished))
            {
                System.Threading.Thread.Sleep(500);
                return;
            }
            this.SendTransactCmd(this.Message12_1_REQ, 30, 3);
        }
    }
}
