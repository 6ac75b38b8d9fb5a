/*
 * Ties the GPS2_RAW payload to the generic version 2 packet type by supplying its message number,
 * its per-message checksum byte and its name. It also holds one payload instance, which callers
 * read or replace through Payload.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    public class Gps2RawPacket : PacketV2<Gps2RawPayload>
    {
        /// <summary>
        /// Same value as the literal that MessageId returns, so change both together.
        /// </summary>
        public const int PacketMessageId = 124;

        /// <summary>
        /// Starts as an empty payload, so Payload returns an object before any data has been
        /// decoded into it.
        /// </summary>
        private Gps2RawPayload _mavlinkPayloadType = new Gps2RawPayload();

        /// <summary>
        /// Message ID (default: 124)
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 124;
            }
        }

        /// <summary>
        /// A fixed per-message byte that MAVLink mixes into the packet checksum. It must match the
        /// peer's definition of GPS2_RAW, or the two sides' checksums disagree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 87;
        }

        /// <summary>
        /// GPS2 data.
        /// </summary>
        public override Gps2RawPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mavlinkPayloadType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mavlinkPayloadType = value; }
        }

        /// <summary>
        /// GPS2_RAW.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "GPS2_RAW"; }
        }
    }
}
