/*
 * One shared bus: ORG_CHANGE passes the organisation id and data to every OrgChange handler, and
 * does nothing when there are none.
 */
using System;

namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 通讯事件总线
    /// </summary>
    public class CommEventBus
    {
        public static CommEventBus EventBus { get; } = new CommEventBus();

        /// <summary>
        /// 组织（账号）切换
        /// </summary>
        public event Action<int, object> OrgChange;

        public void ORG_CHANGE(int orgId, object data)
        {
            OrgChange?.Invoke(orgId, data);
        }
    }
}
