using Component.Share;

namespace CameraControl
{
    /// <summary>
    /// Class representing the message GPS_RTK. <para /> 
    /// RTK GPS data. Gives information on the relative baseline calculation the GPS is reporting  
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class GpsRtkPacket : PacketV2<GpsRtkPayload>
    {
        /// <summary>
        /// Packet identifier
        /// </summary>
        public const int PacketMessageId = 127;
        private GpsRtkPayload paylaod;

        public override int MessageId
        {
            get => PacketMessageId;
        }

        /// <summary>
        /// Checksum seed for this message id. It must match the peer's value, or packets fail the
        /// CRC check.
        /// </summary>
        public override byte GetCrcEtra()
        {
            byte crc_extra = 25;
            return crc_extra;
        }

        /// <summary>
        /// The basic packet payload.
        /// </summary>
        public override GpsRtkPayload Payload { get => this.paylaod; set => this.paylaod = value; }

        /// <summary>
        /// Name reported for message id 127.
        /// </summary>
        public override string Name { get => "GPS_RTK"; }
    }
}
