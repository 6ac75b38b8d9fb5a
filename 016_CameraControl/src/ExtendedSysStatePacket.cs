
namespace CameraControl
{
    /// <summary>
    /// Provides state for additional features
    /// </summary>
    public class ExtendedSysStatePacket : PacketV2<ExtendedSysStatePayload>
    {
        /// <summary>
        /// The Packet ID 
        /// </summary>
        public const int PacketMessageId = 245;

        /// <summary>
        /// The Message Id that related to the message
        /// </summary>
        public override int MessageId
        {
            get
            {
                // Message number 245 identifies this packet type.
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Obtain the Extra CRC Bytes for this packet class
        /// </summary>
        /// <returns>The CRC code</returns>
        public override byte GetCrcEtra()
        {
            // Seed mixed into the checksum for message 245. If it differs from the sender's value,
            // the checksums computed at each end no longer agree.
            return 130;
        }

        private ExtendedSysStatePayload _payload;

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        public override ExtendedSysStatePayload Payload
        {
            get
            {
                // Stays null until a payload is assigned.
                return _payload;
            }
            set
            {
                _payload = value;
            }
        }

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        /// <value>The name of the message.</value>
        public override string Name
        {
            get
            {
                return "EXTENDED_SYS_STATE";
            }
        }
    }
}
