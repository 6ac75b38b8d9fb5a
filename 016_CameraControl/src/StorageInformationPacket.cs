//THIS FILE IS AUTO GENERATED, DO NOT MODIFY

namespace CameraControl
{
    /// <summary>
    /// Information about a storage medium. 
    /// </summary>
    /// <remarks>
    /// This is the generated v2 packet class.
    /// </remarks>
    public class StorageInformationPacket : PacketV2<StorageInformationPayload>
    {
        /// <summary>
        /// PacketMessageId
        /// </summary>
        public const int PacketMessageId = 261;

        /// <summary>
        /// Gets MessageId
        /// </summary>
        public override int MessageId
        {
            // 261 identifies this message on the wire and must not be shared with another packet
            // class.
            get { return PacketMessageId; }
        }

        /// <summary> Generated extra crc for this mesage </summary>
        public override byte GetCrcEtra()
        {
            // This byte is mixed into the checksum and must match the value the other end uses for
            // message 261.
            return 179;
        }

        private StorageInformationPayload _Payload;
        /// <summary> 
        /// Gets or sets the Playload.
        /// </summary>
        public override StorageInformationPayload Payload
        {
            get { return _Payload; }
            set { _Payload = value; }
        }

        /// <summary>MAVLink2 Message Name.</summary>
        public override string Name
        {
            get { return "STORAGE_INFORMATION"; }
        }
    }
}
