/*
 * Binds the COMMAND_LONG payload to message id 76 and CRC extra 152 for PacketV2 framing. The
 * payload field starts as a fresh empty instance, so Payload is non-null until it is set
 * otherwise.
 */
namespace CameraControl
{
    /// <summary>
    /// COMMAND_LONG, how the camera pod's commands are sent.
    /// </summary>
    public class CommandLongPacket : PacketV2<CommandLongPayload>
    {
        public const int PacketMessageId = 76;

        private CommandLongPayload payload = new CommandLongPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 152;

        public override CommandLongPayload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }

        public override string Name => "COMMAND_LONG";
    }
}
