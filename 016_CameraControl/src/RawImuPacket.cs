
namespace CameraControl
{
    /// <summary>
    ///  The RAW IMU readings for the usual 9DOF sensor setup. 
    ///  This message should always contain the true raw values 
    ///  without any scaling to allow data capture and system debugging.
    /// </summary>
    public class RawImuPacket : PacketV2<RawImuPayload>
    {
        /// <summary>
        /// Message id 27 identifies this packet type on the wire, so it must match the id the drone
        /// uses for raw IMU data.
        /// </summary>
        public const int PacketMessageId = 27;
        private RawImuPayload _payload;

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
            // Checksum seed for message 27. A different value changes every checksum for this
            // packet, so it must match the drone's value.
            return 144;
        }

        /// <summary>
        /// Gets the payload object
        /// </summary>
        public override RawImuPayload Payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        /// <summary>
        /// The name of the packet
        /// </summary>
        public override string Name
        {
            get { return "Raw IMU"; }
        }
 
    }
}
