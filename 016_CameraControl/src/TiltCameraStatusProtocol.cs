namespace CameraControl
{
    /// <summary>
    /// How MainWindow finds the pod's status message in its MAVLink v2 stream.
    /// </summary>
    public static class TiltCameraStatusProtocol
    {
        public const byte MessageId = TiltCamerStatusPacket.PacketMessageId;

        public static readonly byte CrcExtra = new TiltCamerStatusPacket().GetCrcEtra();

        /// <summary>
        /// The shortest frame up to its payload's end: a v2 sender drops trailing zero bytes but
        /// keeps one payload byte.
        /// </summary>
        public static int GetPacketSize() => CommandIntProtocol.HeaderLen + 1;
    }
}
