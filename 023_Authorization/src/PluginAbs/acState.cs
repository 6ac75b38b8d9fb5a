using System;
using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;

namespace PluginAbs
{
    /// <summary>
    /// What the tool knows of the devices on the link, by name.
    /// </summary>
    public class acState
    {
        /// <summary>
        /// Category of the aircraft (flight controller) itself.
        /// </summary>
        public const int CateUav = 0;

        public Dictionary<string, UObj> UObjDic { get; } = new Dictionary<string, UObj>();

        /// <summary>
        /// The device of the view's category, when one is known.
        /// </summary>
        public bool RefView(TreeTable table, ref UObj obj)
        {
            var found = UObjDic.Values.FirstOrDefault(o => o.CateIndex == (int)table);
            if (found == null) return false;
            obj = found;
            return true;
        }

        /// <summary>
        /// Reads the aircraft's chip id (its UniqueID object, four words shown as hex) into the
        /// aircraft's entry, then hands each message of the read to done.
        /// </summary>
        public void ReadChipId(UAVItem uav, TransactBase.TransactMsgHandler done)
        {
            var uid = new UObjUniqueID();
            UAVUtil.ReadUObj(new UObjBase[] { uid }, sender =>
            {
                if (Equals(StatusStyle.Success, sender.CurStatus.Style))
                    UObjDic[uav.Name ?? string.Empty] = new UObj
                    {
                        CateIndex = CateUav,
                        Uid = string.Format("{0:X8}-{1:X8}-{2:X8}-{3:X8}", uid.Member.D1, uid.Member.D2, uid.Member.D3, uid.Member.D4)
                    };
                done(sender);
            }, uav);
        }
    }
}
