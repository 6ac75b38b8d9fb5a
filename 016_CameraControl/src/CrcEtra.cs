namespace CameraControl
{
    /// <summary>
    /// CRC extras of the MAVLink common messages whose packets read them from here.
    /// </summary>
    public static class CrcEtra
    {
        public const byte DataTransmissionHandshakePacket = 29;

        public const byte ScaledImu3Packet = 46;
    }
}
