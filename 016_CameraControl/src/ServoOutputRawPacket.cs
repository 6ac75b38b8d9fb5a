using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// Packet ServoOutputRaw.
    /// Auto generated from MESSAGE SERVO_OUTPUT_RAW
    ///  
    /// Superseded by ACTUATOR_OUTPUT_STATUS. The RAW values of the servo outputs (for
    /// RC input from the remote, use the RC_CHANNELS messages). The standard PPM modulation
    /// is as follows: 1000 microseconds: 0%, 2000 microseconds: 100%.
    /// Generated from MESSAGE SERVO_OUTPUT_RAW 36
    /// </summary>
    public class ServoOutputRawPacket : PacketV2<ServoOutputRawPayload>
    {
        /// <summary>
        /// Id 36 and the seed 222 from GetCrcEtra are the standard values for SERVO_OUTPUT_RAW. The
        /// seed is folded into each frame's checksum, so a different value on either end makes
        /// every frame of this type fail the checksum.
        /// </summary>
        public const int PacketMessageId = 36;

        /// <summary>
        /// Null until assigned; nothing in this class creates a payload.
        /// </summary>
        private ServoOutputRawPayload payload;

        /// <summary>
        /// Gets the id of the packet's payload type.
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PacketMessageId; }
        }

        /// <summary>
        /// Gets the CrcEtra for the packet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() => // 222
            222;

        /// <summary>
        /// Gets or sets the packet's payload.
        /// </summary>
        public override ServoOutputRawPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return payload; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { payload = value; }
        }

        /// <summary>
        /// Gets the Name of this packet's type.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SERVO_OUTPUT_RAW"; }
        }
    }
}
