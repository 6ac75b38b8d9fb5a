/*
 * A transaction with one aircraft that is completed by subclasses, which fill MUavUpgradeCfgInfo
 * with the reply. The nested objects are created once for each transaction, and their getters are
 * read-only.
 */
using System.Collections.Generic;
using Component.UAV;
using Newtonsoft.Json.Linq;

namespace HostShare.GUI
{
    /// <summary>
    /// 查询飞机固件更新信息的事务：应答的内容
    /// </summary>
    public abstract class TsTUavUpgradeCfgGet : TransactBase
    {
        protected TsTUavUpgradeCfgGet(UAVItem aItem) : base(aItem)
        {
        }

        /// <summary>
        /// Filled in place: the reply's entries go into ListMtUpdateInfo, and its result into
        /// MUpdateRsp.
        /// </summary>
        public UavUpgradeCfgInfo MUavUpgradeCfgInfo { get; } = new UavUpgradeCfgInfo();

        public class UavUpgradeCfgInfo
        {
            public UpdateReq MTUpdateReq { get; } = new UpdateReq();
        }

        public class UpdateReq
        {
            public List<UpdateInfo> ListMtUpdateInfo { get; } = new List<UpdateInfo>();
            /// <summary>
            /// Reads Success, the enum's zero value, until a reply sets it.
            /// </summary>
            public EnumTsBusiness.DevUpgradeResult MUpdateRsp { get; set; }
        }

        public class UpdateInfo
        {
            /// <summary>
            /// 版本信息（JSON：result.err, result.error, result.data[].unityVersion）
            /// </summary>
            public JToken ListPatchVersions { get; set; }
        }
    }
}
