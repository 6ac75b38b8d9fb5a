/*
 * Ties LocalPositionNedPayload to message id 32, CRC extra byte 185 and the name
 * LOCAL_POSITION_NED. Payload is a plain field-backed property that stays null until it is
 * assigned.
 */
namespace CameraControl
{
    public class LocalPositionNedPacket : PacketV2<LocalPositionNedPayload>
    {
        public const int PacketMessageId = 32;
        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() { return 185; }
        private LocalPositionNedPayload _payload;
        public override LocalPositionNedPayload Payload { get => _payload; set => _payload = value; }
        public override string Name => "LOCAL_POSITION_NED";
    }
}
