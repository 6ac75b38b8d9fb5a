namespace CameraControl
{
    /// <summary>
    /// How MainWindow finds COMMAND_INT in the pod's MAVLink v2 stream.
    /// </summary>
    public static class CommandIntProtocol
    {
        /// <summary>
        /// Frame bytes before the payload.
        /// </summary>
        public const int HeaderLen = PacketV2Helper.PaylodStartIndexInFrame;

        public const byte MessageId = CommandIntPacket.PacketMessageId;

        public static readonly byte CrcExtra = new CommandIntPacket().GetCrcEtra();
    }
}
