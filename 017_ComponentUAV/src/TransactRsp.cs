using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// The answers to the request a TPLink transaction's step sent (TransactBase.TransactRsp) and
    /// how they went.
    /// </summary>
    public class TransactRsp
    {
        private readonly List<(byte[] req, byte code, object resp)> _mResponses = new List<(byte[] req, byte code, object resp)>();

        /// <summary>
        /// How the last answer went, unless Override said otherwise.
        /// </summary>
        public TransactReq.ResponseMask Response { get; private set; } = TransactReq.ResponseMask.Success;

        /// <summary>
        /// The answers to the frame that went out last: that frame, the status byte and the data
        /// (byte[]).
        /// </summary>
        public (byte[] req, byte code, object resp)[] Responses => _mResponses.ToArray();

        /// <summary>
        /// The check of answers that bring data: the codes OK and MORE (more of it to come) pass.
        /// </summary>
        public static bool NeedMoreByte(byte code) => code == 0x00 || code == 0x01;

        internal bool Overridden { get; private set; }

        public void Override(TransactReq.ResponseMask mask)
        {
            Response = mask;
            Overridden = true;
        }

        internal void Clear() => _mResponses.Clear();

        internal void Add(byte[] req, byte code, byte[] data)
        {
            _mResponses.Add((req, code, data));
            Overridden = false;
        }

        internal void Set(TransactReq.ResponseMask mask)
        {
            if (!Overridden) Response = mask;
        }
    }
}
