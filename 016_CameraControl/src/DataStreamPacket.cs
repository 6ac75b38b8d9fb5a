namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class DataStreamPacket : PacketV2<DataStreamPayload>
    {
        /// <summary>
        /// Id 67 is one above RequestDataStreamPacket's 66 and must stay unique among packet types.
        /// </summary>
        public const int PacketMessageId = 67;

        private DataStreamPayload payload;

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
        /// Typed to DataStreamPayload through the PacketV2 generic argument.
        /// </summary>
        public override DataStreamPayload Payload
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

        public DataStreamPacket()
        {
        }
    }
}
