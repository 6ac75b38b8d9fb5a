namespace CameraControl
{
    /// <summary>
    /// How MainWindow finds COMMAND_ACK in the pod's MAVLink v2 stream.
    /// </summary>
    public static class CommandAckProtocol
    {
        public const byte MessageId = CommandAckPacket.PacketMessageId;

        public static readonly byte CrcExtra = new CommandAckPacket().GetCrcEtra();

        /// <summary>
        /// The shortest frame up to its payload's end: a v2 sender drops trailing zero bytes but
        /// keeps one payload byte.
        /// </summary>
        public static int GetPacketSize() => CommandIntProtocol.HeaderLen + 1;
    }
}
