namespace CameraControl
{
    /// <summary>
    /// Binds HighLatency2Payload to the PacketV2 framing.
    /// </summary>
    public class HighLatency2Packet : PacketV2<HighLatency2Payload>
    {
        /// <summary>
        /// Declared const so it works as a switch case label without an instance.
        /// </summary>
        public const int PacketMessageId = 235;

        private HighLatency2Payload payload;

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

        public override HighLatency2Payload Payload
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
    }
}
