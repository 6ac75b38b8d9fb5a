namespace CameraControl
{
    /// <summary>
    /// The camera pod's JSON command message. The CRC extra is worked out from the layout as
    /// MAVLink does (JSON_DATA: uint16_t command, uint8_t target_system, uint8_t target_component,
    /// char json[251]).
    /// </summary>
    public class JsonPacket : PacketV2<JsonPayload>
    {
        public const int PacketMessageId = 161;

        private JsonPayload payload = new JsonPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 56;

        public override JsonPayload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }

        public override string Name => "JSON_DATA";
    }
}
