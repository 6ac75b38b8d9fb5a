/*
 * Defines one MAVLink message type through fixed values: message id 235, the name HIGH_LATENCY2, a
 * checksum extra byte of 179, and a HighLatency2Payload kept in a plain field with no checks on
 * set.
 */
namespace CameraControl
{
    public class HighLatency2Packet : PacketV2<HighLatency2Payload>
    {
        public const int PacketMessageId = 235;

        private HighLatency2Payload payload;

        public override int MessageId
        {
            get
            {
                return PacketMessageId;
            }
        }

        /// <summary>
        /// The value is fixed for the message type, so changing it makes checksums disagree with
        /// any peer that uses the same message definition.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 179;
        }

        public override HighLatency2Payload Payload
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
                return "HIGH_LATENCY2";
            }
        }
    }
}
