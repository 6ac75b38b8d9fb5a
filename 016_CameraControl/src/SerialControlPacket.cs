using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// SERIAL_CONTROL message, ID 126, carrying a SerialControlPayload.
    /// </summary>
    public class SerialControlPacket : PacketV2<SerialControlPayload>
    {
        /// <summary>
        /// Must equal MessageId below, since both are separate literals; decoding and dispatch by
        /// ID depend on the two agreeing.
        /// </summary>
        public const int PacketMessageId = 126;

        private SerialControlPayload _mavlinkPayloadType = new SerialControlPayload();

        /// <summary>
        /// Message ID (default: 126)
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 126;
            }
        }

        /// <summary>
        /// Seed mixed into the message checksum; a value differing from the peer's makes every
        /// SERIAL_CONTROL checksum fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 220;
        }

        /// <summary>
        /// Control a serial port. This can be used for raw access to an onboard serial peripheral such as a GPS or telemetry radio. It is designed to make it possible to update the devices firmware via MAVLink messages or change the devices settings. A message with zero bytes can be used to change just the baudrate.
        /// </summary>
        public override SerialControlPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mavlinkPayloadType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mavlinkPayloadType = value; }
        }

        /// <summary>
        /// SERIAL_CONTROL.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SERIAL_CONTROL"; }
        }
    }
}
