/*
 * Ties AutopilotVersionPayload to the PacketV2 base through overrides: message id 148, the name
 * AUTOPILOT_VERSION and the fixed value 178 from GetCrcEtra. None of these depends on the
 * payload's contents.
 */
using System.Runtime.CompilerServices;


namespace CameraControl
{
    public class AutopilotVersionPacket : PacketV2<AutopilotVersionPayload>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 178;
        }

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PacketMessageId; }
        }

        public const int PacketMessageId = 148;

        public override string Name {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "AUTOPILOT_VERSION"; }
        }

        /// <summary>
        /// Starts as null, and nothing here creates one, so Payload must be set before anything
        /// reads through it.
        /// </summary>
        private AutopilotVersionPayload _Payload;

        public override AutopilotVersionPayload Payload {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Payload; }
            set { _Payload = value; }
        }
    }
}
