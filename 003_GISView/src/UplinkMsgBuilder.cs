using System.Linq;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// Called when an uplink item's transaction ended: the aircraft, or null when it did not
    /// answer in time; isDel tells a delete from a write.
    /// </summary>
    public delegate void TransactCompleteDelegate(UAVItem uavItem, bool isDel);

    /// <summary>
    /// Fills the item's objects just before they are sent; the transaction carries the item's
    /// ids in Info.
    /// </summary>
    public delegate void TransactWriteDelegate(TransactBase sender);

    /// <summary>
    /// Sends items of a category to the selected aircraft: a fence item is written as the
    /// aircraft's fence objects (saved to its flash) after act has filled them.
    /// </summary>
    public static class UplinkMsgBuilder
    {
        /// <param name="cmd">2 writes, 4 deletes (as FenceForm sends them); isDel says the same.</param>
        /// <param name="count">the number of items, one per id.</param>
        public static void BuildItem(UAVItem.ItemCategory category, int cmd, int count, string[] ids,
            TransactCompleteDelegate complete, TransactWriteDelegate act, bool isDel = false)
        {
            var uav = UAVAdmin.CurUav;
            if (uav == null || !uav.IsConnected)
            {
                complete?.Invoke(null, isDel);
                return;
            }

            var admin = uav.UObjAdmin;
            var objs = new UObjBase[] { admin.GetUObj<UObjCirclefence>(), admin.GetUObj<UObjPolyfence>() };
            var trans = uav.NewTransactWriteUObj(objs.Where(o => o != null), true);
            trans.Info = string.Join(",", ids.Take(count));
            act?.Invoke(trans);
            trans.EvTransactDone += s => complete?.Invoke(trans.TransactSucc ? uav : null, isDel);
            uav.BeginTransact(trans);
        }
    }
}
