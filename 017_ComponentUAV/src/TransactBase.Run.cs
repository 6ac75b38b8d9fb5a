using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// What the transactions of Component.Transact have in common: their steps StepN(bool bRetry)
    /// run on a worker thread, one request at a time on the link, each waiting for its answers
    /// there (not through RspData and ExecStepFun).
    /// </summary>
    public abstract partial class TransactBase
    {
        private static int _mIds;

        [ThreadStatic]
        private static TransactBase _mRunning;

        /// <summary>
        /// Number of the transaction, counted over all of them from 1.
        /// </summary>
        protected readonly int ID = Interlocked.Increment(ref _mIds);

        /// <summary>
        /// The transaction whose step runs on this thread; a transaction a step creates without an
        /// aircraft runs on that one's aircraft.
        /// </summary>
        protected static TransactBase Running { [MethodImpl(MethodImplOptions.NoInlining)] get => _mRunning; }

        /// <summary>
        /// The methods StepN(bool bRetry) of the class (or of the nearest class it derives from that
        /// has some), in the order they are written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Action<bool>[] StepList()
        {
            for (var type = GetType(); type != typeof(TransactBase); type = type.BaseType)
            {
                var steps = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => Regex.IsMatch(m.Name, @"^Step\d+$") && m.ReturnType == typeof(void)
                                && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(bool) }))
                    .OrderBy(m => m.MetadataToken)
                    .Select(m => (Action<bool>)Delegate.CreateDelegate(typeof(Action<bool>), this, m))
                    .ToArray();
                if (steps.Length > 0) return steps;
            }
            return new Action<bool>[0];
        }

        /// <summary>
        /// The entry of Post: hands body to a worker thread, so that Post (and BeginTransact) returns
        /// at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string RunAsync(Action body)
        {
            // The answers are taken by the step that waits for them, so none goes through
            // ExecStepFun.
            CurStepFun = null;
            ThreadPool.QueueUserWorkItem(_ => RunStep(body));
            return StepInfo;
        }

        /// <summary>
        /// Runs body as a step of this transaction. An exception ends it: TimeoutException with
        /// Timeout, any other with RspErr and its message (UserCancel once cancelled).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunStep(Action body)
        {
            var outer = _mRunning;
            _mRunning = this;
            try
            {
                body();
            }
            catch (TimeoutException)
            {
                EndTimeout();
            }
            catch (Exception ex)
            {
                NotifyError(ex.Message);
            }
            finally
            {
                _mRunning = outer;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndTimeout()
        {
            if (_mIsDone) return;
            CurStatus = Status.Timeout;
            _mTmrOutMsg?.Invoke(this);
            TransactDone();
        }

        /// <summary>
        /// Sends a request frame on the link and takes its answers (see LinkRequest.Ask).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<byte[]> Ask(byte[] frame, int firstMs, int nextMs, Func<byte[], bool> more)
        {
            if (TryCancel) throw new OperationCanceledException("用户取消.");
            return LinkRequest.Ask(CurLink, frame, firstMs, nextMs, more,
                f => SendRequest(TPLinkHeader.Msg(f), TPLinkHeader.Code(f), TPLinkHeader.Data(f)));
        }

        /// <summary>
        /// The status an answer carries: its code, or for a message on a pass-through channel the
        /// byte after the message's four header bytes.
        /// </summary>
        private static byte AnswerCode(byte[] answer)
        {
            return TPLinkHeader.Msg(answer) == MESSAGE.DATA_AP
                ? (answer.Length > TPLinkHeader.Lenth + 4 ? answer[TPLinkHeader.Lenth + 4] : (byte)LinkDef.RspCode.FAIL)
                : TPLinkHeader.Code(answer);
        }
    }
}
