
namespace CameraControl
{
    /// <summary>
    /// The location and information of an ADSB vehicle
    /// </summary>
    public class AdsbVehiclePacket : PacketV2<AdsbVehiclePayload>
    {
        /// <summary>
        /// The Packet ID 
        /// </summary>
        public const int PacketMessageId = 246;

        /// <summary>
        /// The Message Id that related to the message
        /// </summary>
        public override int MessageId
        {
            get
            {
                // Message number 246 identifies this packet type.
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Obtain the Extra CRC Bytes for this packet class
        /// </summary>
        /// <returns>The CRC code</returns>
        public override byte GetCrcEtra()
        {
            // Checksum seed for ADSB_VEHICLE. It must equal the sender's value, or the checksums
            // will not match.
            return 184;
        }

        private AdsbVehiclePayload _payload;

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        public override AdsbVehiclePayload Payload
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
                return "ADSB_VEHICLE";
            }
        }
    }
}
