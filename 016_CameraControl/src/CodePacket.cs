namespace CameraControl
{
    /// <summary>
    /// The pod's firmware upload message. The CRC extra is worked out from the layout as MAVLink
    /// does (CODE_DATA: uint32_t index, uint8_t target_system, uint8_t target_component,
    /// uint8_t data[240]).
    /// </summary>
    public class CodePacket : PacketV2<CodePayload>
    {
        public const int PacketMessageId = 162;

        private CodePayload payload = new CodePayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 216;

        public override CodePayload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }

        public override string Name => "CODE_DATA";
    }
}
