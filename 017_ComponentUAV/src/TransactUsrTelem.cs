using System;
using System.Linq;
using Component.TPLinkNS;

namespace Component.UAV
{
    /// <summary>
    /// Registers user telemetry: the aircraft then sends the values of the listed fields Hz
    /// times a second (Hz 0 stops it). Data: Hz (byte), then the ids (uint32 each).
    /// </summary>
    public class TransactUsrTelem : TransactRequest
    {
        public TransactUsrTelem(UAVItem aItem, FCUsrTlmCfg cfg) : base(aItem, "注册遥测")
        {
            Cfg = cfg;
            TransKind = TransType.SEND;
        }

        public FCUsrTlmCfg Cfg { get; }

        /// <summary>
        /// The values the registration will fill.
        /// </summary>
        public FCUsrTlmData UsrTlm { get; } = new FCUsrTlmData();

        protected override int RequestCount => 1;

        protected override byte[] Request(int index, out MESSAGE msg, out byte code)
        {
            msg = MESSAGE.USR_TLM_REG;
            code = 0;
            AttachUav.OnUsrTlmSend(UsrTlm);
            return new[] { (byte)Math.Min(Cfg.Hz, byte.MaxValue) }.Concat(Cfg.uobjId.SelectMany(BitConverter.GetBytes)).ToArray();
        }
    }
}
