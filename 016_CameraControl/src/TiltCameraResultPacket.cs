namespace CameraControl
{
    /// <summary>
    /// A tilt-camera result: the pod sends it as a COMMAND_INT whose first payload byte is 100
    /// (MainWindow.DealCommandInt).
    /// </summary>
    public class TiltCameraResultPacket : PacketV2<CommandIntPayload>
    {
        private CommandIntPayload payload = new CommandIntPayload();

        public override int MessageId => CommandIntPacket.PacketMessageId;

        public override byte GetCrcEtra() => new CommandIntPacket().GetCrcEtra();

        public override CommandIntPayload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }

        public override string Name => "COMMAND_INT";
    }
}
