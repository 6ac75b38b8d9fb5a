namespace CameraControl
{
    /// <summary>
    /// Message id 0
    /// </summary>
    public class HeartbeatPacket : PacketV2<HeartbeatPayload>
    {
        /// <summary>
        /// The message id for HeartbeatPacket
        /// </summary>
        public const int PacketMessageId = 0; // Id for this message

        /// <summary>
        /// Gets the message id that matches with the mavlink xml specification
        /// </summary>
        public override int MessageId
        {
            get
            {
                // Same value as PacketMessageId; keep the two in step.
                return 0;
            }
        }

        /// <summary>
        /// The heartbeat payload
        /// </summary>
        private HeartbeatPayload payload;

        /// <summary>
        /// Gets the crc extra
        /// </summary>
        public override byte GetCrcEtra()
        {
            // CRC extra for this message. It is mixed into the checksum so sender and receiver
            // agree on the payload layout, and it must change if that layout changes.
            return 50;
        }

        /// <summary>
        /// Gets or sets the payload. This is a specialization that can downcast a specific packet instance to its payload, avoiding boxing
        /// </summary>
        public override HeartbeatPayload Payload
        {
            get
            {
                return payload;
            }

            set
            {
                this.payload = value;
            }
        }

        /// <summary>
        /// Gets the name of the payload. This is a specialization that can downcast a specific packet instance to its name
        /// </summary>
        public override string Name
        {
            get
            {
                // Matches the name registered for id 0 in Mav2Common.MessageIdToName.
                return "HEARTBEAT";
            }
        }
    }
}
