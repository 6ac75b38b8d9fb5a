/*
 * Runs a request/response exchange with an aircraft over a TPLink as a chain of step functions.
 * Post starts the chain at StepTab, and each later step runs through ExecStepFun, which can be
 * called by a response from the link's Rsp event, by RspTrigger, by the timer or by Cancel. A
 * semaphore created empty with a limit of one keeps steps from overlapping: each step releases it
 * after running, and the next waits on it. A timer started around every step either reruns the
 * current step while retries remain or ends with Timeout, and TransactDone finishes the
 * transaction once.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;

using Component.TPLinkNS;

using Timer = System.Timers.Timer;

namespace Component.UAV
{
    public abstract partial class TransactBase : IDisposable
    {
        #region members

        private bool _mIsDone;
        private string _mDescription;

        private UAVItem _mAttachUav;
        private Status _mCurStatus;
        private object _mTag;
        private int _mTimeout;
        private string _mName;
        private string _mStepInfo;

        public delegate void TransactMsgHandler(TransactBase sender);
        public delegate string StepFun();
        private TransactMsgHandler _mTmrOutMsg;
        private TransactMsgHandler _mCancelMsg;
        private TransactMsgHandler _mDoneMsg;
        private TransactMsgHandler _mStepMsg;
        private TransactMsgHandler _mDealErrMsg;
        private int _mPercent;
        private int _mRetryCount;

        /// <summary>
        /// Post runs this first; ExecStepFun stores each step's returned text in StepInfo.
        /// </summary>
        protected StepFun StepTab;
        protected TPLink CurLink;
        /// <summary>
        /// ExecStepFun records the step here before running it; the timer only checks it for null,
        /// so a retry reruns whatever CurStepFun holds.
        /// </summary>
        private StepFun _mRetryStepFun;
        /// <summary>
        /// Nothing in this class moves the chain past StepTab, so a step that leads to another has
        /// to assign CurStepFun itself.
        /// </summary>
        protected StepFun CurStepFun;
        private readonly Timer _mTransTmr;
        protected byte[] RspData;
        protected object RspMsg;
        /// <summary>
        /// Starts at zero with a maximum of one: a step holds it while running and releases it
        /// after, and a second Release while it is already free throws SemaphoreFullException,
        /// which TryReleaseStepSem catches.
        /// </summary>
        private readonly Semaphore _mStepSem;
        private int _mMaxRetryCnt;
        private bool _mInnerTmrOut;

        private readonly Stopwatch _mStopwatch = new Stopwatch();

        #endregion

        #region .ctor

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TransactBase(UAVItem aItem, TPLink lnk = null)
        {
            if (null == aItem) throw new ArgumentNullException(nameof(aItem));
            // With a null link CurLink stays null, and AttachTo cannot add one because the
            // aircraft is already set, so Post reports the not-connected error.
            CurLink = lnk;
            _mAttachUav = aItem;
            _mIsDone = false;

            _mTransTmr = new Timer();
            _mStopwatch.Reset();
            _mTransTmr.Elapsed += TransactTmrElapsed;

            System.Diagnostics.Trace.WriteLine($"TransactBase semaphore new");
            _mStepSem = new Semaphore(0, 1);

            if (lnk != null)
                lnk.Rsp += OnRspReceived;
        }

        /// <summary>
        /// A transaction made without an aircraft: it runs on the one AttachTo gives it when it is
        /// sent (the selected one).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TransactBase()
        {
            _mTransTmr = new Timer();
            _mTransTmr.Elapsed += TransactTmrElapsed;
            _mStepSem = new Semaphore(0, 1);
        }

        /// <summary>
        /// Gives a transaction made without an aircraft the aircraft and link it runs on; one that
        /// has an aircraft keeps it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachTo(UAVItem aItem)
        {
            // A transaction that already has an aircraft ignores this, and a null item changes
            // nothing.
            if (_mAttachUav != null || aItem == null) return;
            _mAttachUav = aItem;
            CurLink = aItem.DataLink;
            if (CurLink != null)
                CurLink.Rsp += OnRspReceived;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRspReceived(TPLink lnk, byte[] rspData, byte rspCode)
        {
            // This accepts data only from the current link, only while no response is stored yet,
            // and only when it came after the last request. Later packets do not overwrite the
            // first. A running transaction then goes on with its current step.
            if (lnk != CurLink || RspData != null || lnk.RxCount <= _mRequestRx) return;
            Interlocked.Exchange(ref RspData, rspData);
            Interlocked.Add(ref _mRecvBytes, rspData.Length);
            if (CurStepFun != null) ExecStepFun();
        }

        #endregion

        #region public method

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Post()
        {
            // A missing StepTab is a programming error and throws, while a missing or disconnected
            // client is reported as a response error and returns false.
            if (StepTab == null) throw new NullReferenceException("StepTab 为空");
            if (CurLink == null || CurLink.Client == null || !CurLink.Client.Connected)
            {
                NotifyError($"游戏盒未连接.");
                return false;
            }

            _mIsDone = false;
            if (Percent > 0)
                OnPropertyChanged(UAVItem.PropNameTransactPercent, 0);
            // Each Post restarts the chain at StepTab with full retries; for example, MaxRetryCnt
            // 3 gives RetryCount 3.
            CurStepFun = StepTab;
            Percent = 0;
            RetryCount = MaxRetryCnt;

            try
            {
                StartTransactTmr(Timeout/*毫秒*/);
                // The first step runs directly without waiting on the semaphore, which starts
                // empty; releasing it afterwards lets the first ExecStepFun go ahead.
                CurStepFun();
                TryReleaseStepSem();
            }
            catch (Exception ex)
            {
                // A throwing first step ends the transaction through NotifyError, yet Post still
                // returns true; false only means no connected client was found.
                NotifyError(ex.Message);
            }
            finally
            {
                // DealErrMsg fires whenever RspError holds any text at this point, whether or not
                // the first step threw.
                if (_mDealErrMsg != null && !string.IsNullOrEmpty(RspError))
                    _mDealErrMsg(this);
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransactTmrElapsed(object sender, ElapsedEventArgs e)
        {
            // When the client is neither working nor receiving, a retry cannot succeed. This
            // records the error and finishes the transaction.
            if (CurLink != null && CurLink.Client != null && (!CurLink.Client.InWork && !CurLink.Client.RxThrdRunning))
            {
                RspError = $"超时({_mStopwatch.ElapsedMilliseconds}ms).收发线程已经不工作了.";
                CurStatus = Status.RspErr;
                TransactDone();
                return;
            }

            // Past this point the timer stays off until the next step starts it again, so one
            // elapse leads to at most one retry.
            _mTransTmr.Enabled = false;
            _mInnerTmrOut = true;

            // Counting down from MaxRetryCnt 3, the elapses leave RetryCount at 2, 1 and 0 with a
            // retry each, and the fourth elapse ends with Timeout; no retry happens before some
            // step has run through ExecStepFun.
            if (RetryCount <= 0 || _mRetryStepFun == null)
            {
                CurStatus = Status.Timeout;
                if (_mTmrOutMsg != null)
                    _mTmrOutMsg(this);
                TransactDone();
                return;
            }

            RetryCount--;
            StepInfo = $"正在重试(剩余次数{RetryCount}).";
            ExecStepFun();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void TransactDone()
        {
            // Makes finishing idempotent, because errors, timeouts, cancel and Dispose can all
            // reach here.
            if (_mIsDone) return;

            _mTransTmr.Enabled = false;
            _mTransTmr.Dispose();
            _mIsDone = true;

            // The stored response is only shown when the transaction ended badly and actually
            // received data.
            if ((CurStatus == Status.RspErr || CurStatus == Status.Timeout) && RspData != null && RspData.Length > 0)
                ShowPackage(RspData);

            OnDone();
            if (_mDoneMsg != null)
                _mDoneMsg(this);

            // Status returns to Idle only after OnDone and DoneMsg, so those handlers still see
            // RspErr, Timeout or UserCancel.
            CurStatus = Status.Idle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RspTrigger(byte[] data)
        {
            // Null data keeps the previously stored response but still runs the current step.
            if (data != null) Interlocked.Exchange(ref RspData, data);
            ExecStepFun();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void RspTrigger(object data)
        {
            // Unlike the byte overload, a null message is stored, replacing any earlier one.
            Interlocked.Exchange(ref RspMsg, data);
            ExecStepFun();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExecStepFun()
        {
            // Blocks until the previous step has released the semaphore; the done check comes
            // after the wait because the transaction may have finished meanwhile, and in that case
            // the semaphore is not released again.
            WaitStepSem();
            if (_mIsDone) return;

            _mRetryStepFun = CurStepFun;
            StartTransactTmr(Timeout);
            StepInfo = CurStepFun();//执行步骤
            TryReleaseStepSem();
        }

        internal bool TryCancel { [MethodImpl(MethodImplOptions.NoInlining)]get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Cancel()
        {
            // Setting TryCancel makes a later NotifyError report UserCancel instead of RspErr.
            TryCancel = true;
            if (_mCancelMsg != null) _mCancelMsg(this);
            
            // Turning the timer off stops a retry from racing the cancel, and the current step
            // then runs once more with TryCancel already set.
            _mTransTmr.Enabled = false;
            if (CurStepFun != null)
                ExecStepFun();
        }

        public string RspError { [MethodImpl(MethodImplOptions.NoInlining)]get; private set; }
        #endregion

        #region public property

        public UAVItem AttachUav { [MethodImpl(MethodImplOptions.NoInlining)]get => _mAttachUav; }
        /// <summary>
        /// Every assignment is reported through OnPropertyChanged under UAVItem.CurStatus, even
        /// when the value does not change.
        /// </summary>
        public Status CurStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _mCurStatus;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { _mCurStatus = value; OnPropertyChanged(nameof(UAVItem.CurStatus), _mCurStatus); }
        }
        public object Tag { [MethodImpl(MethodImplOptions.NoInlining)]get => _mTag; [MethodImpl(MethodImplOptions.NoInlining)]set => _mTag = value; }
        public int Timeout { [MethodImpl(MethodImplOptions.NoInlining)]get => _mTimeout; [MethodImpl(MethodImplOptions.NoInlining)]set => _mTimeout = value; }
        public int MaxRetryCnt { [MethodImpl(MethodImplOptions.NoInlining)]get => _mMaxRetryCnt; [MethodImpl(MethodImplOptions.NoInlining)]set => _mMaxRetryCnt = value; }
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)]get => _mName; [MethodImpl(MethodImplOptions.NoInlining)]protected set { _mName = value; OnPropertyChanged(UAVItem.PropNameTransactName, value); } }
        public string StepInfo { [MethodImpl(MethodImplOptions.NoInlining)]get => _mStepInfo; [MethodImpl(MethodImplOptions.NoInlining)]protected set { _mStepInfo = value; OnPropertyChanged(UAVItem.PropNameTransactStepInfo, value); } }
        #endregion

        #region events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NotifyError(string errTxt)
        {
            RspError = errTxt;

            // An error after Cancel counts as a user cancel, so the status shows why the
            // transaction stopped.
            if (TryCancel)
                CurStatus = Status.UserCancel;
            else
                CurStatus = Status.RspErr;

            TransactDone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool TryReleaseStepSem()
        {
            // Returns false without releasing when no step is set, so the semaphore stays taken.
            if (CurStepFun == null) return false;

            try
            {
                _mStepSem.Release();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void WaitStepSem()
        {
            // After TransactDone no wait happens, so callers reaching here late return at once
            // instead of blocking forever.
            if (_mIsDone) return;
            _mStepSem.WaitOne(-1);
        }

        #endregion

        #region IDispose
        /// <summary>
        /// Disposing only ends the transaction through TransactDone, which also disposes the timer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() => TransactDone();
        #endregion

        #region property

        public event TransactMsgHandler TmrOutMsg { [MethodImpl(MethodImplOptions.NoInlining)]add => _mTmrOutMsg += value; [MethodImpl(MethodImplOptions.NoInlining)]remove => _mTmrOutMsg -= value; }
        public event TransactMsgHandler CancelMsg { [MethodImpl(MethodImplOptions.NoInlining)]add => _mCancelMsg += value; [MethodImpl(MethodImplOptions.NoInlining)]remove => _mCancelMsg -= value; }
        public event TransactMsgHandler DoneMsg { [MethodImpl(MethodImplOptions.NoInlining)]add => _mDoneMsg += value; [MethodImpl(MethodImplOptions.NoInlining)]remove => _mDoneMsg -= value; }
        public event TransactMsgHandler StepMsg { [MethodImpl(MethodImplOptions.NoInlining)]add => _mStepMsg += value; [MethodImpl(MethodImplOptions.NoInlining)]remove => _mStepMsg -= value; }
        public event TransactMsgHandler DealErrMsg { [MethodImpl(MethodImplOptions.NoInlining)]add => _mDealErrMsg += value; [MethodImpl(MethodImplOptions.NoInlining)]remove => _mDealErrMsg -= value; }
        #endregion

        #region internal property

        public int Percent { [MethodImpl(MethodImplOptions.NoInlining)]get => _mPercent; [MethodImpl(MethodImplOptions.NoInlining)]protected set { _mPercent = value; OnPropertyChanged(UAVItem.PropNameTransactPercent, value); } }
        public int RetryCount { [MethodImpl(MethodImplOptions.NoInlining)]get => _mRetryCount; [MethodImpl(MethodImplOptions.NoInlining)]private set { _mRetryCount = value; OnPropertyChanged(UAVItem.PropNameTransactRetryCnt, value); } }

        #endregion
    }
}
