
namespace CameraControl
{
    /// <summary>
    /// Information about a potential collision
    /// </summary>
    public class CollisionPacket : PacketV2<CollisionPayload>
    {
        /// <summary>
        /// The Packet ID 
        /// </summary>
        public const int PacketMessageId = 247;

        /// <summary>
        /// The Message Id that related to the message
        /// </summary>
        public override int MessageId
        {
            get
            {
                // Message number 247 identifies this packet type.
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Obtain the Extra CRC Bytes for this packet class
        /// </summary>
        /// <returns>The CRC code</returns>
        public override byte GetCrcEtra()
        {
            // Checksum seed for COLLISION. It must equal the sender's value, or the checksums will
            // not match.
            return 81;
        }

        private CollisionPayload _payload;

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        public override CollisionPayload Payload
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
                return "COLLISION";
            }
        }
    }
}
