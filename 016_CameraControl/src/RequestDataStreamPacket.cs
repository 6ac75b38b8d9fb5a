/*
 * Pairs RequestDataStreamPayload with message id 66, the fixed byte 148 from GetCrcEtra and the
 * name REQUEST_DATA_STREAM. The payload lives in its own backing field and is null until assigned.
 */
namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class RequestDataStreamPacket : PacketV2<RequestDataStreamPayload>
    {
        public const int PacketMessageId = 66;

        private RequestDataStreamPayload payload;

        public override int MessageId
        {
            get
            {
                return PacketMessageId;
            }
        }

        public override byte GetCrcEtra()
        {
            return 148;
        }

        /// <summary>
        /// The getter returns the stored reference itself, so changes made through it affect this
        /// packet's payload.
        /// </summary>
        public override RequestDataStreamPayload Payload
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
                return "REQUEST_DATA_STREAM";
            }
        }

        public RequestDataStreamPacket()
        {
        }
    }
}
