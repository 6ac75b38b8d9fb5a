/*
 * Runs one aircraft's transactions one at a time. Push hooks the transaction's step, timeout and
 * done messages and enqueues it. StartNext makes the head current and posts it if nothing is
 * running. The done message clears the current transaction and calls StartNext again. _mQueue also
 * serves as the lock for _mCurrent.
 */
using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// The transaction queue of one aircraft: transactions run one after another in the order
    /// they were begun. In HIL mode none is accepted.
    /// </summary>
    public class Transactor
    {
        public delegate void TransactModeEvtHandler(object obj, TransactModeEvt evt);

        private readonly UAVItem _mItem;
        private readonly Queue<TransactBase> _mQueue = new Queue<TransactBase>();
        private TransactBase _mCurrent;

        internal Transactor(UAVItem item) => _mItem = item;

        public event TransactModeEvtHandler EvTransactModeEvt;

        public TransactBase Current
        {
            get
            {
                lock (_mQueue) return _mCurrent;
            }
        }

        public bool IsTransacting
        {
            get
            {
                lock (_mQueue) return _mCurrent != null || _mQueue.Count > 0;
            }
        }

        internal void Push(TransactBase trans)
        {
            // In HIL mode no handlers are attached and nothing is enqueued, so the transaction
            // ends with an error and never becomes current.
            if (_mItem.HilMode)
            {
                trans.TransactMode = TransactModeEvt.PushedInHIL;
                EvTransactModeEvt?.Invoke(trans, TransactModeEvt.PushedInHIL);
                trans.NotifyError("HIL模式下不执行事务.");
                return;
            }

            trans.TransactMode = TransactModeEvt.PushedInREAL;
            EvTransactModeEvt?.Invoke(trans, TransactModeEvt.PushedInREAL);
            trans.StepMsg += OnStepMsg;
            trans.TmrOutMsg += OnTmrOutMsg;
            trans.DoneMsg += OnDoneMsg;
            lock (_mQueue) _mQueue.Enqueue(trans);
            StartNext();
        }

        private void StartNext()
        {
            TransactBase next;
            lock (_mQueue)
            {
                // Testing for a running transaction and dequeuing under one lock keeps concurrent
                // Push and done calls from starting two at once.
                if (_mCurrent != null || _mQueue.Count == 0) return;
                next = _mCurrent = _mQueue.Dequeue();
            }
            // The begin event and Post run outside the lock, so handlers may call back into the
            // queue.
            _mItem.OnTransactBegin(next);
            next.Post();
        }

        private void OnStepMsg(TransactBase sender) => _mItem.OnTransactful(sender);

        private void OnTmrOutMsg(TransactBase sender)
        {
            sender.TransactMode = TransactModeEvt.Timeout;
            EvTransactModeEvt?.Invoke(sender, TransactModeEvt.Timeout);
        }

        private void OnDoneMsg(TransactBase sender)
        {
            // Only the current transaction clears the slot; a done message from any other sender
            // is ignored.
            lock (_mQueue)
                if (_mCurrent == sender) _mCurrent = null;
            _mItem.OnTransactEnd(sender);
            StartNext();
        }
    }
}
