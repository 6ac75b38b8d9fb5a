/*
 * Ties the POWER_STATUS payload to the generic version 2 packet type by supplying its message
 * number, its per-message checksum byte and its name. It also holds one payload instance, which
 * callers read or replace through Payload.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    public class PowerStatusPacket : PacketV2<PowerStatusPayload>
    {
        /// <summary>
        /// Same value as the literal that MessageId returns, so change both together.
        /// </summary>
        public const int PacketMessageId = 125;

        /// <summary>
        /// Starts as an empty payload, so Payload returns an object before any data has been
        /// decoded into it.
        /// </summary>
        private PowerStatusPayload _mavlinkPayloadType = new PowerStatusPayload();

        /// <summary>
        /// Message ID (default: 125)
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 125;
            }
        }

        /// <summary>
        /// A fixed per-message byte that MAVLink mixes into the checksum. It must match the peer's
        /// definition of POWER_STATUS, or validation fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 203;
        }

        /// <summary>
        /// Power supply status
        /// </summary>
        public override PowerStatusPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mavlinkPayloadType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mavlinkPayloadType = value; }
        }

        /// <summary>
        /// POWER_STATUS.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "POWER_STATUS"; }
        }
    }
}
