using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// Transactions written as a stack machine (TransactSetExSetting, TransactSetField,
    /// TransactSetGuide, TransactSetMission, TransactMission): a public method names the entry step
    /// and its inputs (InvokeMethod), a step reads them (GetInputParam), sends with TryAccessUAV or
    /// starts nested transactions (StartAsync, Forward2Node) whose Result goes on with JumpStep, and
    /// the transaction ends with PostResult and Stop.
    /// </summary>
    public abstract partial class TransactBase
    {
        public delegate void ResultHandler(bool code, object para0, object para1, object para2);

        /// <summary>
        /// A saved step: the step that saved it, its inputs, the step that goes on when the nested
        /// transaction started from it ends unheard (PushStack), and that transaction.
        /// </summary>
        private class SavedStep
        {
            public Action<bool> Step;
            public object[] Input;
            public Action<bool> Return;
            public TransactBase Child;
        }

        /// <summary>
        /// How long TryAccessUAV waits for the answer (ms).
        /// </summary>
        protected const int TIMEOUT = 1000;

        private ResultHandler _mResult;
        private readonly Stack<SavedStep> _mFrames = new Stack<SavedStep>();
        private readonly Stack<object> _mValues = new Stack<object>();
        private readonly List<object> _mResults = new List<object>();
        private bool _mResultCode;
        private object[] _mInput = new object[0];
        private Action<bool> _mStep;
        private bool _mWaiting;
        private bool _mSaved;
        private byte? _mLastCode;

        /// <summary>
        /// Raised by Stop with the posted result: the code, then up to three values (a text first).
        /// </summary>
        public event ResultHandler Result { [MethodImpl(MethodImplOptions.NoInlining)] add => _mResult += value; [MethodImpl(MethodImplOptions.NoInlining)] remove => _mResult -= value; }

        /// <summary>
        /// The answer TryAccessUAV got (see Decode), or null when none came or the aircraft refused.
        /// </summary>
        protected object Response { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// The node the transaction addresses: null or an aircraft for the aircraft on the link, or a
        /// receiver a transaction was forwarded to (Forward2Node).
        /// </summary>
        public object DestNodeId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// The node this transaction addresses, for the transactions it starts.
        /// </summary>
        public object DestNodeType { [MethodImpl(MethodImplOptions.NoInlining)] get => DestNodeId ?? AttachUav; }

        /// <summary>
        /// The aircraft's number on its link, counted from 0.
        /// </summary>
        public uint UavId { [MethodImpl(MethodImplOptions.NoInlining)] get => (uint)Math.Max(0, CurLink?.Uavtems.ToList().IndexOf(AttachUav) ?? 0); }

        /// <summary>
        /// Nodes besides the aircraft that take part in the transaction (a mission file that holds the
        /// waypoints to write, say); Forward2Node hands a nested transaction to them.
        /// </summary>
        public List<object> ExtraReceivers { [MethodImpl(MethodImplOptions.NoInlining)] get; } = new List<object>();

        /// <summary>
        /// The transaction forwarded last, while it runs.
        /// </summary>
        protected INotifyCompletion futureTransact;

        /// <summary>
        /// Names the step the transaction begins with and its inputs; Post (BeginTransact) or
        /// StartAsync runs it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InvokeMethod(Action<bool> step, params object[] args)
        {
            _mInput = Inputs(args);
            StepTab = () => RunAsync(() => RunStack(step, false));
        }

        /// <summary>
        /// A typed array passed alone (JumpStep(step, wps)) is one input, not the inputs.
        /// </summary>
        private static object[] Inputs(object[] args) => args.GetType() == typeof(object[]) ? args : new object[] { args };

        private T Input<T>(int index) => index < _mInput.Length ? (T)_mInput[index] : default(T);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetInputParam<T1>(out T1 p1)
        {
            p1 = Input<T1>(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetInputParam<T1, T2>(out T1 p1, out T2 p2)
        {
            GetInputParam(out p1);
            p2 = Input<T2>(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetInputParam<T1, T2, T3>(out T1 p1, out T2 p2, out T3 p3)
        {
            GetInputParam(out p1, out p2);
            p3 = Input<T3>(2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetInputParam<T1, T2, T3, T4>(out T1 p1, out T2 p2, out T3 p3, out T4 p4)
        {
            GetInputParam(out p1, out p2, out p3);
            p4 = Input<T4>(3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetInputParam<T1, T2, T3, T4, T5>(out T1 p1, out T2 p2, out T3 p3, out T4 p4, out T5 p5)
        {
            GetInputParam(out p1, out p2, out p3, out p4);
            p5 = Input<T5>(4);
        }

        /// <summary>
        /// Saves the running step with its inputs: if the step returns with nothing else to wait
        /// for, it runs again with bRetry true (MaxRetryCnt times at most).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SaveStack()
        {
            lock (_mFrames) _mFrames.Push(new SavedStep { Step = _mStep, Input = _mInput });
            _mSaved = true;
        }

        /// <summary>
        /// The step that goes on, with the outcome of the nested transaction to Pop, when that
        /// transaction ends without its Result having popped the stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PushStack(Action<bool> step)
        {
            lock (_mFrames)
            {
                if (_mFrames.Count == 0) _mFrames.Push(new SavedStep { Step = _mStep, Input = _mInput });
                _mFrames.Peek().Return = step;
            }
        }

        /// <summary>
        /// Drops the saved step; nothing when none is saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopStack()
        {
            lock (_mFrames)
                if (_mFrames.Count > 0) _mFrames.Pop();
        }

        /// <summary>
        /// The outcome (bool) of the nested transaction a pushed step goes on from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected object Pop()
        {
            lock (_mFrames) return _mValues.Count > 0 ? _mValues.Pop() : null;
        }

        /// <summary>
        /// Goes on with step, with these inputs (the current ones when none are given).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void JumpStep(Action<bool> step, params object[] args)
        {
            if (args.Length > 0 || args.GetType() != typeof(object[])) _mInput = Inputs(args);
            RunStep(() => RunStack(step, false));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PostResult(bool code) => _mResultCode = code;

        /// <summary>
        /// Adds a value to the result (a text that tells why it failed, first).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PostResult(object value) => _mResults.Add(value);

        /// <summary>
        /// Ends the transaction with the posted result: raises Result, then ends with Success, or
        /// with RspErr and the posted text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Stop()
        {
            if (_mIsDone) return;
            var values = _mResults.Concat(new object[3]).ToArray();
            _mResult?.Invoke(_mResultCode, values[0], values[1], values[2]);
            if (_mResultCode)
                NotifySuccess();
            else
                NotifyError(values[0] as string ?? "失败");
        }

        /// <summary>
        /// Sends a request frame and waits up to timeout ms for its answer: Response is the decoded
        /// answer when the aircraft took it (code OK), else null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void TryAccessUAV(byte[] frame, int timeout)
        {
            var answer = Ask(frame, timeout, timeout, a => false).FirstOrDefault();
            _mLastCode = answer == null ? (byte?)null : AnswerCode(answer);
            Response = _mLastCode == (byte)LinkDef.RspCode.OK ? Decode(answer) : null;
        }

        /// <summary>
        /// The answer to TryAccessUAV as the transaction reads it: its data unless the transaction
        /// knows the packet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual object Decode(byte[] answer) => TPLinkHeader.Data(answer);

        /// <summary>
        /// Runs this transaction beside the one whose step calls it (its parent), not through the
        /// aircraft's queue: the parent waits for it, and if it ends without its Result going on, the
        /// step the parent pushed goes on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartAsync()
        {
            _mRunning?.Adopt(this);
            ThreadPool.QueueUserWorkItem(_ => Post());
        }

        /// <summary>
        /// Hands tr to the extra receivers (or, with none, to this transaction's node) and starts it;
        /// the result completes when it ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected INotifyCompletion Forward2Node(TransactBase tr)
        {
            tr.DestNodeId = ExtraReceivers.LastOrDefault() ?? DestNodeType;
            var done = new TaskCompletionSource<bool>();
            tr.DoneMsg += t => done.TrySetResult(t.TransactSucc);
            tr.StartAsync();
            return done.Task.GetAwaiter();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Adopt(TransactBase child)
        {
            _mWaiting = true;
            lock (_mFrames)
                if (_mFrames.Count > 0) _mFrames.Peek().Child = child;
            child.DoneMsg += OnChildDone;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnChildDone(TransactBase child)
        {
            SavedStep frame;
            lock (_mFrames)
            {
                if (_mIsDone || _mFrames.Count == 0 || _mFrames.Peek().Child != child || _mFrames.Peek().Return == null) return;
                frame = _mFrames.Pop();
                _mValues.Push(child.TransactSucc);
            }
            _mInput = frame.Input;
            RunStep(() => RunStack(frame.Return, false));
        }

        /// <summary>
        /// Runs a step; a step that saved itself and waits for nothing runs again with bRetry true.
        /// When the runs are used up the transaction ends: refused (RspErr) if the aircraft refused
        /// the last request, else timed out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunStack(Action<bool> step, bool bRetry)
        {
            for (var retry = MaxRetryCnt;; retry--)
            {
                _mStep = step;
                _mWaiting = false;
                _mSaved = false;
                step(bRetry);
                if (_mIsDone || _mWaiting || !_mSaved) return;
                if (retry <= 0)
                {
                    if (_mLastCode != null)
                        NotifyError($"{Name}被拒绝(0x{_mLastCode:X2}).");
                    else
                        EndTimeout();
                    return;
                }
                SavedStep frame;
                lock (_mFrames) frame = _mFrames.Pop();
                step = frame.Step;
                _mInput = frame.Input;
                bRetry = true;
                StepInfo = $"正在重试(剩余次数{retry - 1}).";
            }
        }
    }
}
