/*
 * DevUpgradeResult defaults to Success, its first and zero value, until it is set.
 */
namespace HostShare.GUI
{
    public static class EnumTsBusiness
    {
        /// <summary>
        /// 固件更新查询的应答
        /// </summary>
        public enum DevUpgradeResult
        {
            Success,
            NoUpdate,
            Failed
        }
    }
}
