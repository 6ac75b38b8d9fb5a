using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Component.TPLinkNS;

using Mask = Component.UAV.TransactReq.ResponseMask;

namespace Component.UAV
{
    /// <summary>
    /// Transactions written as TPLink requests (TransactGetMission, TransactGetLogData,
    /// TransactGetLogMeta, TransactGetPosList): each step StepN(bool bRetry) sets TransactReq, the
    /// frames to send, and adds to Trans what to do with the answers; the steps run in the order
    /// they are written, and the transaction succeeds after the last.
    /// </summary>
    public abstract partial class TransactBase
    {
        /// <summary>
        /// How long a frame waits for its first answer, and a stream for its next one (ms).
        /// </summary>
        private const int ReqWaitMs = 1000, StreamWaitMs = 300;

        /// <summary>
        /// The request of the current step (null: it sends none). While Trans runs, the request the
        /// answer belongs to.
        /// </summary>
        protected TransactReq TransactReq { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// The answers to the current step's request.
        /// </summary>
        protected TransactRsp TransactRsp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Runs after each answer (or NumRecieve of them). It may have the frame go out again
        /// (TransactReq.Override), or turn the outcome (TransactRsp.Override): Retry runs the step
        /// again with bRetry true, Timeout ends the transaction, Datagramm waits for a further
        /// answer, Failure ends it with RspErr.
        /// </summary>
        protected Action Trans;

        /// <summary>
        /// Runs of the current step left, MaxRetryCnt at first; one is taken by each Retry.
        /// </summary>
        protected int STEP;

        /// <summary>
        /// A request frame: the message of the sub-command's kind (LinkDef.SubGetCmd, SubSetCmd,
        /// SubLogCmd, SubListCmd, SubCmd, SubFieldCmd, SubUObjCmd), the sub-command as its code, and
        /// args then subdata as its data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected byte[] MakeBufferWithTPLinkHeader(Enum cmd, byte[] args = null, byte[] subdata = null)
        {
            return TPLinkHeader.Pack(Message(cmd), Convert.ToByte(cmd), (args ?? new byte[0]).Concat(subdata ?? new byte[0]).ToArray());
        }

        /// <summary>
        /// The same with a flag byte (1 or 0) before args.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected byte[] MakeBufferWithTPLinkHeader(Enum cmd, bool flag, byte[] args = null, byte[] subdata = null)
        {
            return MakeBufferWithTPLinkHeader(cmd, new[] { (byte)(flag ? 1 : 0) }.Concat(args ?? new byte[0]).ToArray(), subdata);
        }

        private static MESSAGE Message(Enum cmd)
        {
            switch (cmd)
            {
                case LinkDef.SubGetCmd _: return MESSAGE.GET;
                case LinkDef.SubSetCmd _: return MESSAGE.SET;
                case LinkDef.SubLogCmd _: return MESSAGE.LOG;
                case LinkDef.SubListCmd _: return MESSAGE.LIST;
                case LinkDef.SubCmd _: return MESSAGE.CMD;
                case LinkDef.SubFieldCmd _: return MESSAGE.FIELD;
                case LinkDef.SubUObjCmd _: return MESSAGE.UOBJ;
                default: throw new ArgumentException(cmd.GetType().Name);
            }
        }

        /// <summary>
        /// True while the request being answered has gone out once: a step may still have it go
        /// out again before its answer is taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool ReadyToFulFill() => TransactReq != null && TransactReq.Sends == 1;

        /// <summary>
        /// The entry (StepTab) of a transaction of TPLink requests.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string RunReqSteps() => RunAsync(ReqSteps);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReqSteps()
        {
            var steps = StepList();
            var bRetry = false;
            STEP = MaxRetryCnt;
            for (var i = 0; i < steps.Length && !_mIsDone;)
            {
                TransactReq = null;
                Trans = null;
                TransactRsp = new TransactRsp();
                steps[i](bRetry);
                var outcome = TransactRsp.Response == Mask.Timeout ? Mask.Timeout : TransactReq == null ? Mask.Success : Exchange(TransactReq);
                if (_mIsDone) return;
                switch (outcome)
                {
                    case Mask.Timeout:
                        EndTimeout();
                        return;
                    case Mask.Retry:
                        if (--STEP < 0)
                        {
                            EndTimeout();
                            return;
                        }
                        StepInfo = $"正在重试(剩余次数{STEP}).";
                        bRetry = true;
                        break;
                    default:
                        i++;
                        Percent = i * 100 / steps.Length;
                        STEP = MaxRetryCnt;
                        bRetry = false;
                        break;
                }
            }
            if (!_mIsDone) NotifySuccess();
        }

        /// <summary>
        /// Sends the request (after the ones it was made from) frame by frame; Success when every
        /// frame has been answered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mask Exchange(TransactReq last)
        {
            var chain = new List<TransactReq>();
            for (var req = last; req != null; req = req.Before) chain.Insert(0, req);
            try
            {
                foreach (var req in chain)
                    foreach (var frame in req.ToUAV)
                    {
                        var outcome = Exchange(req, frame.Key, frame.Value);
                        if (outcome != Mask.Success) return outcome;
                    }
                return Mask.Success;
            }
            finally
            {
                TransactReq = last;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mask Exchange(TransactReq req, byte[] frame, Func<byte, bool> check)
        {
            for (req.Sends = 1;; req.Sends++)
            {
                TransactRsp.Clear();
                var outcome = Mask.Retry;
                byte code = 0;
                var taken = 0;
                Ask(frame, ReqWaitMs, StreamWaitMs, answer =>
                {
                    code = TPLinkHeader.Code(answer);
                    TransactRsp.Add(frame, code, TPLinkHeader.Data(answer));
                    var passed = check?.Invoke(code) ?? TransactRsp.NeedMoreByte(code);
                    TransactRsp.Set(!passed ? Mask.Failure : req.ABSE || ++taken < req.NumRecieve ? Mask.Datagramm : Mask.Success);
                    if (passed && !req.ABSE && taken < req.NumRecieve) return true;
                    taken = 0;
                    req.Rearmed = false;
                    TransactReq = req;
                    Trans?.Invoke();
                    outcome = TransactRsp.Response;
                    return outcome == Mask.Datagramm;
                });
                if (_mIsDone) return Mask.Timeout;
                switch (outcome)
                {
                    case Mask.Datagramm:
                        // The stream has ended: no further answer came.
                        return Mask.Success;
                    case Mask.Timeout:
                        return Mask.Timeout;
                    case Mask.Retry:
                    case Mask.Success:
                        if (req.NextLoop()) continue;
                        return outcome;
                    default:
                        if (req.NextLoop()) continue;
                        NotifyError($"{Name}被拒绝(0x{code:X2}).");
                        return Mask.Failure;
                }
            }
        }
    }
}
