
namespace CameraControl
{
    /// <summary>
    ///  The RAW IMU readings for the usual 9DOF sensor setup. 
    ///  This message should contain the scaled values to
    ///  the described units
    /// </summary>
    public class ScaledImuPacket : PacketV2<ScaledImuPayload>
    {
        /// <summary>
        /// Message id 26 identifies this packet type on the wire, so it must match the id the drone
        /// uses for scaled IMU data.
        /// </summary>
        public const int PacketMessageId = 26;
        private ScaledImuPayload _payload;

        /// <summary>
        /// Returns the message id
        /// </summary>
        public override int MessageId
        {
            get { return PacketMessageId; }
        }

        /// <summary>
        /// Get the generated crc extra
        /// </summary>
        /// <returns></returns>
        public override byte GetCrcEtra()
        {
            // Checksum seed for message 26. A different value changes every checksum for this
            // packet, so it must match the drone's value.
            return 170;
        }

        /// <summary>
        /// Gets the payload object
        /// </summary>
        public override ScaledImuPayload Payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        /// <summary>
        /// The name of the packet
        /// </summary>
        public override string Name
        {
            get { return "Scaled IMU"; }
        }
 
    }
}
