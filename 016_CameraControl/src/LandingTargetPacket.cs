/*
 * Ties LandingTargetPayload to the PacketV2 base: message id 149, the name LANDING_TARGET and the
 * fixed value 200 from GetCrcEtra, all constant and independent of the payload.
 */
using System.Runtime.CompilerServices;


namespace CameraControl
{
    public class LandingTargetPacket : PacketV2<LandingTargetPayload>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 200;
        }

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PacketMessageId; }
        }

        public const int PacketMessageId = 149;

        public override string Name {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "LANDING_TARGET"; }
        }

        /// <summary>
        /// Null until set through Payload; the setter stores the given reference itself, with no
        /// copy or check.
        /// </summary>
        private LandingTargetPayload _Payload;

        public override LandingTargetPayload Payload {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Payload; }
            set { _Payload = value; }
        }
    }
}
