/*
 * Ties GlobalPositionIntPayload to message id 33, CRC extra byte 104 and the name
 * GLOBAL_POSITION_INT for the PacketV2 base, and keeps the payload in a private field.
 */
namespace CameraControl
{
    public class GlobalPositionIntPacket : PacketV2<GlobalPositionIntPayload>
    {
        public const int PacketMessageId = 33;
        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() { return 104; }
        private GlobalPositionIntPayload _payload;
        public override GlobalPositionIntPayload Payload { get => _payload; set => _payload = value; }
        public override string Name => "GLOBAL_POSITION_INT";
    }
}
