using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// The half of TransactBase that ties a transaction to its aircraft and link: property
    /// updates on the item, the step timer, requests, the final events and the progress snapshot.
    /// </summary>
    public abstract partial class TransactBase
    {
        public delegate void EvTransDone(object sender);

        private TransactMsgHandler _mFailMsg;
        private TransactMsgHandler _mEvTransactMsg;
        private EvTransDone _mEvTransactDone;
        private readonly Stopwatch _mCostWatch = new Stopwatch();
        private long _mSendBytes;
        private long _mRecvBytes;
        // No frame before the first request is an answer.
        private long _mRequestRx = long.MaxValue;

        /// <summary>
        /// Direction shown in State; transactions that write to the aircraft set SEND.
        /// </summary>
        protected TransType TransKind = TransType.RECV;

        /// <summary>
        /// Bytes the transaction expects to move, shown in State; 0 shows the bytes sent so far.
        /// </summary>
        protected long TotalBytes;

        /// <summary>
        /// True once the transaction ended with Status.Success.
        /// </summary>
        public bool TransactSucc { [MethodImpl(MethodImplOptions.NoInlining)] get; private set; }

        /// <summary>
        /// What the aircraft's transaction manager did with this transaction.
        /// </summary>
        public TransactModeEvt TransactMode { [MethodImpl(MethodImplOptions.NoInlining)] get; internal set; }

        public TransState State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var cost = _mCostWatch.Elapsed.TotalSeconds;
                return new TransState
                {
                    State = CurStatus,
                    Type = TransKind,
                    Event = _mIsDone ? TransEvent.END : CurStepFun == null ? TransEvent.READY : TransEvent.STEP,
                    Cost = cost,
                    Percent = Percent / 100.0,
                    SendBytes = _mSendBytes,
                    Bytes = TotalBytes > 0 ? TotalBytes : _mSendBytes,
                    MarkBytes = _mRecvBytes,
                    Speed = cost > 0 ? (_mSendBytes + _mRecvBytes) / 1024.0 / cost : 0
                };
            }
        }

        /// <summary>
        /// Raised when the transaction ends without success, before DoneMsg.
        /// </summary>
        public event TransactMsgHandler FailMsg { [MethodImpl(MethodImplOptions.NoInlining)] add => _mFailMsg += value; [MethodImpl(MethodImplOptions.NoInlining)] remove => _mFailMsg -= value; }

        /// <summary>
        /// Raised after each step and once more when the transaction ends.
        /// </summary>
        public event TransactMsgHandler EvTransactMsg { [MethodImpl(MethodImplOptions.NoInlining)] add => _mEvTransactMsg += value; [MethodImpl(MethodImplOptions.NoInlining)] remove => _mEvTransactMsg -= value; }

        /// <summary>
        /// Raised once when the transaction ends, with TransactSucc already set.
        /// </summary>
        public event EvTransDone EvTransactDone { [MethodImpl(MethodImplOptions.NoInlining)] add => _mEvTransactDone += value; [MethodImpl(MethodImplOptions.NoInlining)] remove => _mEvTransactDone -= value; }

        /// <summary>
        /// Shows the value on the aircraft under the same name; a new step text also raises
        /// StepMsg and EvTransactMsg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged(string name, object value)
        {
            _mAttachUav?.SetProperty(name, value);
            if (name != UAVItem.PropNameTransactStepInfo) return;
            _mStepMsg?.Invoke(this);
            _mEvTransactMsg?.Invoke(this);
        }

        /// <summary>
        /// (Re)arms the step timer; 0 or less leaves it off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void StartTransactTmr(int ms)
        {
            if (!_mCostWatch.IsRunning) _mCostWatch.Start();
            _mStopwatch.Restart();
            _mTransTmr.Enabled = false;
            if (ms <= 0) return;
            _mTransTmr.Interval = ms;
            _mTransTmr.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowPackage(byte[] data)
        {
            Trace.WriteLine($"{Name}[{CurStatus}]: {BitConverter.ToString(data)}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void NotifySuccess()
        {
            CurStatus = Status.Success;
            TransactDone();
        }

        /// <summary>
        /// Sends a request frame on the link. The stored answer is dropped first, so the answer
        /// to this request can be taken; frames the link received before are not taken any more.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendRequest(MESSAGE msg, byte code, byte[] data = null)
        {
            _mRequestRx = CurLink.RxCount;
            Interlocked.Exchange(ref RspData, null);
            var frame = TPLinkHeader.Pack(msg, code, data);
            _mSendBytes += frame.Length;
            CurLink.SendTo(frame);
        }

        /// <summary>
        /// Runs in TransactDone before DoneMsg: records the outcome, leaves the link and raises
        /// FailMsg, EvTransactMsg and EvTransactDone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDone()
        {
            _mCostWatch.Stop();
            TransactSucc = CurStatus == Status.Success;
            if (CurLink != null) CurLink.Rsp -= OnRspReceived;
            if (!TransactSucc) _mFailMsg?.Invoke(this);
            _mEvTransactMsg?.Invoke(this);
            _mEvTransactDone?.Invoke(this);
        }
    }
}
