
namespace CameraControl
{
    /// <summary>
    ///     HIL controls. 
    /// </summary>
    public class HilControlsPacket : PacketV2<HilControlsPayload>
    {
        /// <summary>
        ///     The packet message ID.
        /// </summary>
        public const int PacketMessageId = 91;

        /// <summary>
        ///     The payload.
        /// </summary>
        private HilControlsPayload _payload;

        /// <summary>
        ///     Gets the message id.
        /// </summary>
        public override int MessageId
        {
            get
            {
                // This must equal PacketMessageId, or the packet is framed under a different
                // message.
                return 91;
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
            // CRC extra for message 91. It is mixed into the checksum and must match the
            // receiver's value, or the frame is dropped as corrupt.
            return 63;
        }

        /// <summary>
        ///     Gets or sets the payload.
        /// </summary>
        public override HilControlsPayload Payload
        {
            get
            {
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
                // This is the MAVLink message name and is kept separate from the C# class name.
                return "HIL_CONTROLS";
            }
        }
    }
}
