using Component.Share;

namespace CameraControl
{
    /// <summary>
    /// Class representing the message GPS2_RTK. <para /> 
    /// RTK GPS data. Gives information on the relative baseline calculation the GPS is reporting  
    /// </summary>
    // ReSharper disable once InconsistentNaming
	public class Gps2RtkPacket : PacketV2<Gps2RtkPayload>
	{
        /// <summary>
        /// Packet identifier
        /// </summary>
		public const int PacketMessageId = 128;
        /// <summary>
        /// Holds the payload exchanged under id 128. Its byte layout is defined by Gps2RtkPayload.
        /// </summary>
        private Gps2RtkPayload paylaod;

		public override int MessageId
		{
			get => PacketMessageId;
		}

        /// <summary>
        /// Checksum seed for id 128. It must match the peer's value for this message, or the CRC
        /// check fails.
        /// </summary>
        public override byte GetCrcEtra()
        {
            byte crc_extra = 226;
            return crc_extra;
        }

        /// <summary>
        /// The basic packet payload.
        /// </summary>
        public override Gps2RtkPayload Payload { get => this.paylaod; set => this.paylaod = value; }

        public override string Name { get => "GPS2_RTK"; }

	}
}
