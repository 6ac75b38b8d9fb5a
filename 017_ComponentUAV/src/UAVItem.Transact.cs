/*
 * Ties a UAVItem to its Transactor and exposes the queue's begin, step and end events. Provides
 * factories for field, object, command and user-telemetry transactions. Also holds the
 * user-telemetry registration that incoming USR_TLM packets are decoded with. Registering on the
 * aircraft (TransactUsrTelem) and SetUsrTlmCfg are separate calls; incoming values are read only
 * while SetUsrTlmCfg holds a config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// Transactions of a UAVItem: the queue, its events, the factories of the transactions this
    /// module holds, and the user telemetry they register.
    /// </summary>
    public partial class UAVItem
    {
        public delegate void TransactEvtHandler(UAVItem sender, TransactBase trans);

        public delegate void UsrTlmHandler(UAVItem sender, FCUsrTlmData data);

        private FCUsrTlmCfg _mUsrTlmActive;

        public Transactor TransactMgr { get; }

        public event TransactEvtHandler EvTransactBegin;
        public event TransactEvtHandler EvTransactful;
        public event TransactEvtHandler EvTransactEnd;

        /// <summary>
        /// The transaction only starts once earlier ones have finished.
        /// </summary>
        public void BeginTransact(TransactBase trans) => TransactMgr.Push(trans);

        public bool IsTransacting() => TransactMgr.IsTransacting;

        /// <summary>
        /// Transactor calls these three: begin just before posting, transactful on each step
        /// message, and end when done, before the next one starts.
        /// </summary>
        internal void OnTransactBegin(TransactBase trans) => EvTransactBegin?.Invoke(this, trans);

        internal void OnTransactful(TransactBase trans) => EvTransactful?.Invoke(this, trans);

        internal void OnTransactEnd(TransactBase trans) => EvTransactEnd?.Invoke(this, trans);

        #region ---Factories---

        public TransactReadField NewTransactReadField(uint fieldId) => NewTransactReadField(new[] { fieldId });

        public TransactReadField NewTransactReadField(uint[] fieldIds) => new TransactReadField(this, fieldIds);

        public TransactWriteField NewTransactWriteField(uint[] fieldIds, object[] fieldVals, bool save2Flash) =>
            new TransactWriteField(this, fieldIds, fieldVals, save2Flash);

        /// <summary>
        /// Reads the objects with these names (UObjName).
        /// </summary>
        public TransactReadUObj NewTransactReadUObj(IEnumerable<string> uobjNames) =>
            new TransactReadUObj(this, UObjAdmin.Objs.Where(o => uobjNames.Contains(o.UObjName)));

        public TransactReadUObj NewTransactReadUObj(IEnumerable<UObjBase> uobjs) => new TransactReadUObj(this, uobjs);

        public TransactWriteUObj NewTransactWriteUObj(IEnumerable<UObjBase> uobjs, bool save2Flash) =>
            new TransactWriteUObj(this, uobjs, save2Flash);

        /// <summary>
        /// Reads every setting object and saves the settings to the file.
        /// </summary>
        public TransactReadUObj NewTransactGetSetting(string settingFile) =>
            new TransactReadUObj(this, UObjAdmin.GetSettings(), settingFile);

        /// <summary>
        /// One factory covers both commands: true sends Arm and false sends Disarm.
        /// </summary>
        public TransactCmd NewTransactArm(bool arm) =>
            new TransactCmd(this, arm ? LinkDef.SubCmd.Arm : LinkDef.SubCmd.Disarm, arm ? "解锁" : "上锁");

        public TransactCmd NewTransactSave2Flash() => new TransactCmd(this, LinkDef.SubCmd.Save2Flash, "保存参数");

        public TransactCmd NewTransactCamTest() => new TransactCmd(this, LinkDef.SubCmd.CamTest, "相机测试");

        public TransactCmd NewTransactSetMSCMode() => new TransactCmd(this, LinkDef.SubCmd.MscMode, "U盘模式");

        public TransactCmd NewTransactStartPtn(byte ptnId) => new TransactCmd(this, LinkDef.SubCmd.StartPtn, "启动模式", ptnId);

        public TransactCmd NewTransactStopPtn(byte ptnId) => new TransactCmd(this, LinkDef.SubCmd.StopPtn, "停止模式", ptnId);

        /// <summary>
        /// Coordinates go as two int32 values of degrees times 1e7, latitude first. For example,
        /// 30.5 becomes 305000000; the data is 8 bytes.
        /// </summary>
        public TransactCmd NewTransactSetLandPos(UsrCmd usrCmd) =>
            new TransactCmd(this, LinkDef.SubCmd.LandPos, "设置降落点",
                BitConverter.GetBytes((int)Math.Round(usrCmd.LandLat * 1e7)).Concat(BitConverter.GetBytes((int)Math.Round(usrCmd.LandLng * 1e7))).ToArray());

        /// <summary>
        /// TransactUsrTelem raises EvUsrTlmSend through OnUsrTlmSend each time it builds its
        /// request.
        /// </summary>
        public TransactUsrTelem NewTransactUsrTelem(FCUsrTlmCfg cfg) => new TransactUsrTelem(this, cfg);

        #endregion

        #region ---User telemetry---

        public FCUsrTlmCfg UsrTlmCfg { get; set; }

        public FCUsrTlmData UsrTlmData { get; set; } = new FCUsrTlmData();

        /// <summary>
        /// Raised when a registration goes out and when registered values come in.
        /// </summary>
        public event UsrTlmHandler EvUsrTlmSend;
        public event UsrTlmHandler EvUsrTlmRecv;

        /// <summary>
        /// The registration incoming values are read with; null stops reading them. Only a
        /// connected aircraft takes one.
        /// </summary>
        public bool SetUsrTlmCfg(FCUsrTlmCfg cfg)
        {
            // Clearing with null always succeeds, even when disconnected.
            if (cfg != null && !IsConnected) return false;
            _mUsrTlmActive = cfg;
            return true;
        }

        internal void OnUsrTlmSend(FCUsrTlmData data) => EvUsrTlmSend?.Invoke(this, data);

        /// <summary>
        /// Stores the values in the object table, field after field in registration order.
        /// </summary>
        private void OnUsrTlm(byte[] data)
        {
            // Copied once so that a concurrent SetUsrTlmCfg(null) cannot change the config
            // mid-packet.
            var cfg = _mUsrTlmActive;
            if (cfg == null) return;
            var offset = 0;
            // Ids the object table does not know are skipped and take no bytes.
            foreach (var fieldId in cfg.uobjId.Where(UObjAdmin.IsValidFieldId))
            {
                var size = UObjAdmin.GetFieldSize(fieldId);
                // A short packet stops decoding; earlier fields keep their new values. With sizes
                // 4 and 2 and 5 bytes of data, the first field is read at offset 0 and the second
                // is dropped.
                if (offset + size > data.Length) break;
                UObjAdmin.SetValue(fieldId, data, offset);
                offset += size;
            }
            // Replaces a null UsrTlmData before storing the raw packet data.
            var tlm = UsrTlmData ?? (UsrTlmData = new FCUsrTlmData());
            tlm.Data = data;
            tlm.Time = DateTime.Now;
            EvUsrTlmRecv?.Invoke(this, tlm);
        }

        #endregion
    }
}
