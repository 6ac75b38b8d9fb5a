/*
 * Pairs a HilOpticalFlowPayload with message id 114, CRC extra value 237 and the name
 * HIL_OPTICAL_FLOW through PacketV2 overrides. Each packet starts with its own payload instance,
 * which the setter can replace.
 */
namespace CameraControl
{
    public class HilOpticalFlowPacket : PacketV2<HilOpticalFlowPayload>
    {
        public const int PacketMessageId = 114;

        private HilOpticalFlowPayload payload = new HilOpticalFlowPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 237;

        public override HilOpticalFlowPayload Payload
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

        public override string Name => "HIL_OPTICAL_FLOW";
    }
}
