
namespace CameraControl
{
    /// <summary>
    ///  The RAW pressure readings for the typical setup of 
    ///  one absolute pressure and one differential pressure
    ///  sensor. 
    ///  The sensor values should be the raw, UNSCALED ADC values.
    /// </summary>
    public class RawPressurePacket : PacketV2<RawPressurePayload>
    {
        /// <summary>
        /// Message id 28 identifies this packet type on the wire, so it must match the id the drone
        /// uses for raw pressure data.
        /// </summary>
        public const int PacketMessageId = 28;
        private RawPressurePayload _payload;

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
            // Checksum seed for message 28. A different value changes every checksum for this
            // packet, so it must match the drone's value.
            return 67;
        }

        /// <summary>
        /// Gets the payload object
        /// </summary>
        public override RawPressurePayload Payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        /// <summary>
        /// The name of the packet
        /// </summary>
        public override string Name
        {
            get { return "Raw Pressure"; }
        }
 
    }
}
