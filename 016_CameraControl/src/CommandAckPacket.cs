/*
 * Binds the 3-byte COMMAND_ACK payload to message id 77 and CRC extra 143 for PacketV2 framing. It
 * exposes the command and the result straight from the payload.
 */
namespace CameraControl
{
    /// <summary>
    /// COMMAND_ACK, the camera pod's answer to a command.
    /// </summary>
    public class CommandAckPacket : PacketV2<CommandAckPayload>
    {
        public const int PacketMessageId = 77;

        private CommandAckPayload payload = new CommandAckPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 143;

        public override CommandAckPayload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }

        public override string Name => "COMMAND_ACK";

        /// <summary>
        /// Reads the current payload, so assigning a new Payload changes what Command and Result
        /// return.
        /// </summary>
        public Mav2CommonEnum.MavCmd Command => this.payload.Command;

        public Mav2CommonEnum.MavResult Result => this.payload.Result;
    }
}
