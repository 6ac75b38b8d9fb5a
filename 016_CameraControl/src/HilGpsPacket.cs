/*
 * Pairs a HilGpsPayload with message id 113, CRC extra value 124 and the name HIL_GPS through
 * PacketV2 overrides. Each packet creates its own payload, which the setter can swap out.
 */
namespace CameraControl
{
    public class HilGpsPacket : PacketV2<HilGpsPayload>
    {
        public const int PacketMessageId = 113;

        private HilGpsPayload payload = new HilGpsPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 124;

        public override HilGpsPayload Payload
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

        public override string Name => "HIL_GPS";
    }
}
