using System.Linq;
using System.Threading;
using Component.Transact;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;

namespace Insight
{
    /// <summary>
    /// The inspector's hold on the host's current aircraft: its object table, and the field
    /// transactions of the grid, each of which ends in TransactMsg.
    /// </summary>
    public static class Facade
    {
        private static Timer _mWatchTmr;

        public static UObjAdmin UObjAdmin => UAVAdmin.CurUav.UObjAdmin;

        public static event TransactBase.TransactMsgHandler TransactMsg;

        /// <summary>
        /// Reads the admin's fields (its limit, by its filter rule) from the aircraft.
        /// </summary>
        public static void Download() => Begin(new TransactReadField(UAVAdmin.CurUav, UObjAdmin.FieldIds));

        /// <summary>
        /// Writes the same fields, with the values the admin holds, to the aircraft.
        /// </summary>
        public static void Upload()
        {
            var ids = UObjAdmin.FieldIds;
            var trans = new TransactSetField(UAVAdmin.CurUav);
            trans.SetField(ids, ids.Select(id => UObjAdmin.GetValue(id)).ToArray());
            Begin(trans);
        }

        /// <summary>
        /// Downloads the fields every second, while no other transaction runs.
        /// </summary>
        public static Status RunWatch()
        {
            _mWatchTmr?.Dispose();
            _mWatchTmr = new Timer(_ => { if (!UAVAdmin.CurUav.IsTransacting()) Download(); }, null, 0, 1000);
            return Status.Success;
        }

        public static Status StopWatch()
        {
            _mWatchTmr?.Dispose();
            _mWatchTmr = null;
            return Status.Success;
        }

        private static void Begin(TransactBase trans)
        {
            trans.DoneMsg += sender => TransactMsg?.Invoke(sender);
            UAVAdmin.CurUav.BeginTransact(trans);
        }
    }
}
