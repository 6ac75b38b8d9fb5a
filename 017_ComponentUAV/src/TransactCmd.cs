/*
 * Sends one flight command. Its single request carries message CMD, the subcommand as the code,
 * and the data bytes given to the constructor as the payload, sent as a SEND transaction.
 */
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// One flight command (see LinkDef.SubCmd for the data each takes).
    /// </summary>
    public class TransactCmd : TransactRequest
    {
        private readonly byte[] _mData;

        public TransactCmd(UAVItem aItem, LinkDef.SubCmd cmd, string name, params byte[] data) : base(aItem, name)
        {
            Cmd = cmd;
            _mData = data;
            TransKind = TransType.SEND;
        }

        public LinkDef.SubCmd Cmd { get; }

        /// <summary>
        /// There is only one request, so Request ignores its index.
        /// </summary>
        protected override int RequestCount => 1;

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            msg = MESSAGE.CMD;
            code = (byte)Cmd;
            return _mData;
        }
    }
}
