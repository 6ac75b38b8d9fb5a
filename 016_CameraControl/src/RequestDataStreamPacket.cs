namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class RequestDataStreamPacket : PacketV2<RequestDataStreamPayload>
    {
        /// <summary>
        /// Id 66 sets this type apart from DataStreamPacket, which uses 67. The two ids must stay
        /// distinct so the packets can be told apart by id.
        /// </summary>
        public const int PacketMessageId = 66;

        private RequestDataStreamPayload payload;

        public override int MessageId
        {
            get
            {
                return 0;
            }
        }

        public override byte GetCrcEtra()
        {
            return 0;
        }

        /// <summary>
        /// Typed to RequestDataStreamPayload through the PacketV2 generic argument.
        /// </summary>
        public override RequestDataStreamPayload Payload
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public override string Name
        {
            get
            {
                return null;
            }
        }

        public RequestDataStreamPacket()
        {
        }
    }
}
