using System;
using System.Threading;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// A transaction made of requests sent one after another, each waiting for its answer. An
    /// answer of another message is passed over; a timeout sends the request again (see
    /// TransactBase for the retries); any code but OK ends the transaction with RspErr.
    /// </summary>
    public abstract class TransactRequest : TransactBase
    {
        private int _mIndex;
        private MESSAGE _mMsg;

        protected TransactRequest(UAVItem aItem, string name) : base(aItem, aItem.DataLink)
        {
            Name = name;
            Timeout = 1000;
            MaxRetryCnt = 3;
            StepTab = Request;
        }

        protected abstract int RequestCount { get; }

        /// <summary>
        /// The data of request index, with its message and code.
        /// </summary>
        protected abstract byte[] Request(int index, out MESSAGE msg, out byte code);

        /// <summary>
        /// Takes the data of the answer to request index.
        /// </summary>
        protected virtual void Answer(int index, byte[] data)
        {
        }

        private string Request()
        {
            if (RequestCount == 0)
            {
                NotifySuccess();
                return StepInfo;
            }
            var data = Request(_mIndex, out _mMsg, out var code);
            CurStepFun = Answer;
            SendRequest(_mMsg, code, data);
            return $"{Name}({_mIndex + 1}/{RequestCount})";
        }

        private string Answer()
        {
            if (TryCancel)
            {
                NotifyError("用户取消.");
                return StepInfo;
            }
            var rsp = RspData;
            if (rsp == null) return Request();
            if (TPLinkHeader.Msg(rsp) != _mMsg)
            {
                Interlocked.CompareExchange(ref RspData, null, rsp);
                return StepInfo;
            }
            var code = TPLinkHeader.Code(rsp);
            if (code != (byte)LinkDef.RspCode.OK)
            {
                NotifyError($"{Name}被拒绝(0x{code:X2}).");
                return StepInfo;
            }
            try
            {
                Answer(_mIndex, TPLinkHeader.Data(rsp));
                Percent = ++_mIndex * 100 / RequestCount;
                if (_mIndex < RequestCount) return Request();
            }
            catch (Exception ex)
            {
                NotifyError(ex.Message);
                return StepInfo;
            }
            NotifySuccess();
            return "完成.";
        }
    }
}
