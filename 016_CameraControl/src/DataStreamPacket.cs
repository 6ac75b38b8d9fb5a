/*
 * Binds DataStreamPayload to a packet type with message id 67, a fixed byte from GetCrcEtra and
 * the name DATA_STREAM, and keeps the payload in its own backing field.
 */
namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class DataStreamPacket : PacketV2<DataStreamPayload>
    {
        public const int PacketMessageId = 67;

        private DataStreamPayload payload;

        public override int MessageId
        {
            get
            {
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Returns a per-class constant (RequestDataStreamPacket returns 148), so keep it paired
        /// with the matching message id.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 21;
        }

        /// <summary>
        /// The getter returns the same object that was set, with no copy or null check, and it is
        /// null until something assigns it.
        /// </summary>
        public override DataStreamPayload Payload
        {
            get
            {
                return this.payload;
            }

            set
            {
                this.payload = value;
            }
        }

        public override string Name
        {
            get
            {
                return "DATA_STREAM";
            }
        }

        public DataStreamPacket()
        {
        }
    }
}
