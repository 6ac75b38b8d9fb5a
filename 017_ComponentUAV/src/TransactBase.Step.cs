using System;
using System.Runtime.CompilerServices;
using System.Threading;

using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// Steps written as void StepN(bool bRetry) (the transactions of Component.Transact): a step
    /// sends its request with this SendRequest, and the answer goes on in the step's handler.
    /// </summary>
    public abstract partial class TransactBase
    {
        /// <summary>
        /// Sends a request; the data of an OK or MORE answer goes to answer. A busy answer or a
        /// timeout runs step again with bRetry true, an answer of another message is passed over,
        /// and any other code, like an exception in answer, ends the transaction with RspErr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendRequest(MESSAGE msg, byte code, byte[] data, Action<bool> step, Action<byte[]> answer, string refused)
        {
            CurStepFun = () =>
            {
                var rsp = RspData;
                var rspCode = rsp == null ? (byte)LinkDef.RspCode.BUSY : TPLinkHeader.Code(rsp);
                if (TryCancel)
                    NotifyError("用户取消.");
                else if (rsp != null && TPLinkHeader.Msg(rsp) != msg)
                    Interlocked.CompareExchange(ref RspData, null, rsp);
                else if (rspCode == (byte)LinkDef.RspCode.BUSY)
                    step(true);
                else if (rspCode != (byte)LinkDef.RspCode.OK && rspCode != (byte)LinkDef.RspCode.MORE)
                    NotifyError($"{refused}(0x{rspCode:X2}).");
                else
                    try
                    {
                        answer(TPLinkHeader.Data(rsp));
                    }
                    catch (Exception ex)
                    {
                        NotifyError(ex.Message);
                    }
                return StepInfo;
            };
            SendRequest(msg, code, data);
        }
    }
}
