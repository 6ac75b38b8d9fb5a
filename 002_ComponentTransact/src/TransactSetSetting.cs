using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using System.Runtime.CompilerServices;
using System.Xml;
using Global;

namespace Component.Transact
{
    /// <summary>
    /// Pushes settings: reads the setting file into the item's object table (as
    /// NewTransactGetSetting saves it), writes every setting object to the aircraft, then has the
    /// aircraft save them to its flash.
    /// </summary>
    public class TransactSetSetting : TransactBase
    {
        public TransactSetSetting(UAVItem aItem, string settingFile) : base(aItem, aItem.DataLink)
        {
            Name = "写入设置";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            SettingFile = settingFile;
            StepTab = () => { Step00(false); return StepInfo; };
        }

        public string SettingFile { get; }

        private List<UObjBase> ObjList;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step00(bool bRetry)
        {
            // A missing file throws here and ends the transaction before anything is sent.
            var cfgDoc = new XmlDocument();
            cfgDoc.Load(Xssc.GetCfgPath(SettingFile));
            AttachUav.UObjAdmin.Load(cfgDoc);
            ObjList = AttachUav.UObjAdmin.GetSettings();
            this.Step0(false);
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            if (part == ObjList.Count)
            {
                this.Step1(false);
                return;
            }
            this.SendRequest(MESSAGE.UOBJ, (byte)LinkDef.SubUObjCmd.Write, TransactSetUObj.Pack(ObjList[part]), Step0, rsp =>
            {
                Percent = ++part * 100 / ObjList.Count;
                this.Step0(false);
            }, "写入设置失败");
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            this.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Save2Flash, null, Step1, rsp => this.NotifySuccess(), "保存参数失败");
        }

        private int part;
    }
}
