using System.Collections.Generic;
using System.Threading;
using Component.UAV;

namespace GISView
{
    /// <summary>
    /// Runs the wizard's transactions on their aircraft. When one ends, its box records how it
    /// went, then TransactBox.TransEvent and the handlers added for its destination are called,
    /// on the thread that submitted it (the screen's).
    /// </summary>
    public static class TranAct
    {
        private static readonly Dictionary<TransType, List<TransactBase.TransactMsgHandler>> SyncHandlers =
            new Dictionary<TransType, List<TransactBase.TransactMsgHandler>>();

        public static void SubmitTran(TransactBox box)
        {
            foreach (var trans in box.Transacts)
                SubmitTran(trans);
        }

        public static void SubmitTran(TransactBase trans)
        {
            var context = SynchronizationContext.Current;
            trans.EvTransactDone += sender =>
            {
                if (context == null)
                    OnDone(trans);
                else
                    context.Post(s => OnDone(trans), null);
            };
            trans.AttachUav.BeginTransact(trans);
        }

        /// <summary>
        /// A handler is added once, however often it is added.
        /// </summary>
        public static void AddSyncHandlerDelegate(TransType destination, TransactBase.TransactMsgHandler handler)
        {
            lock (SyncHandlers)
            {
                if (!SyncHandlers.TryGetValue(destination, out var handlers))
                    SyncHandlers[destination] = handlers = new List<TransactBase.TransactMsgHandler>();
                if (!handlers.Contains(handler))
                    handlers.Add(handler);
            }
        }

        private static void OnDone(TransactBase trans)
        {
            var box = TransactBox.Of(trans);
            if (box != null)
            {
                box.Success = trans.TransactSucc;
                box.ErrMsg = trans.RspError;
            }
            TransactBox.OnTransEvent(trans);
            List<TransactBase.TransactMsgHandler> handlers = null;
            lock (SyncHandlers)
                if (trans is CmdSetTransact && SyncHandlers.TryGetValue(trans is FlyLineSetTransact ? TransType.NAVDATA_DESTINATION : TransType.CMD_DESTINATION, out var list))
                    handlers = new List<TransactBase.TransactMsgHandler>(list);
            handlers?.ForEach(h => h(trans));
        }
    }
}
