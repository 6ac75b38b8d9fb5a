/*
 * Pairs a CameraTriggerPayload with message id 112, CRC extra value 174 and the name
 * CAMERA_TRIGGER through PacketV2 overrides. Each packet starts with its own payload instance,
 * which the setter can replace.
 */
namespace CameraControl
{
    public class CameraTriggerPacket : PacketV2<CameraTriggerPayload>
    {
        public const int PacketMessageId = 112;

        private CameraTriggerPayload payload = new CameraTriggerPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 174;

        public override CameraTriggerPayload Payload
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

        public override string Name => "CAMERA_TRIGGER";
    }
}
