
namespace CameraControl
{
    /// <summary>
    ///     Sent from simulation to autopilot. The RAW values of the RC channels received. The standard PPM modulation is as follows: 1000 microseconds: 0%, 2000 microseconds: 100%. Individual receivers/transmitters might violate this specification.
    /// </summary>
    public class HilRcInputsRawPacket : PacketV2<HilRcInputsRawPayload>
    {
        /// <summary>
        ///     The packet message ID.
        /// </summary>
        public const int PacketMessageId = 92;

        /// <summary>
        ///     The payload.
        /// </summary>
        private HilRcInputsRawPayload _payload;

        /// <summary>
        ///     Gets the message id.
        /// </summary>
        public override int MessageId
        {
            get
            {
                // This must equal PacketMessageId, which is 92.
                return 92;
            }
        }

        /// <summary>
        ///     Gets the crcEtra for this packet.  This is a part of the MavLink specification.
        /// </summary>
        /// <returns>
        ///     The <see cref="byte"/>.
        /// </returns>
        public override byte GetCrcEtra()
        {
            // CRC extra for message 92. A mismatch with the autopilot's value makes every frame of
            // this type fail its checksum.
            return 54;
        }

        /// <summary>
        ///     Gets or sets the payload.
        /// </summary>
        public override HilRcInputsRawPayload Payload
        {
            get
            {
                // Channel values follow the scale in the summary: 1500 µs is 50% and 1250 µs is
                // 25%. Receivers may send values outside 1000 to 2000.
                return this._payload;
            }

            set
            {
                this._payload = value;
            }
        }

        /// <summary>
        ///     Gets the name of the packet class.
        /// </summary>
        public override string Name
        {
            get
            {
                // This is the MAVLink message name used to identify the packet.
                return "HIL_RC_INPUTS_RAW";
            }
        }
    }
}
