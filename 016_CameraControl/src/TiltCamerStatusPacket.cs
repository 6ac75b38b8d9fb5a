/*
 * Wraps a TiltCamerStatusPayload as message 160 for the PacketV2 base and exposes the payload's
 * status fields as read-only shortcuts.
 */
namespace CameraControl
{
    /// <summary>MAVLink Tilt_camer_status packet (msg id 160)</summary>
    /// <remarks>
    /// Tilt Camera status information.
    /// </remarks>
    public class TiltCamerStatusPacket : PacketV2<TiltCamerStatusPayload>
    {
        public const int PacketMessageId = 160;
        private TiltCamerStatusPayload payLoad = new TiltCamerStatusPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra()
        {
            return 38;
        }

        /// <summary>
        /// Setting this replaces the payload object, so the shortcut properties below then read
        /// from the new instance.
        /// </summary>
        public override TiltCamerStatusPayload Payload
        {
            get => payLoad;
            set => payLoad = value;
        }

        public override string Name => "Tilt_camer_statue";

        /// <summary>
        /// Each shortcut reads payLoad on every call instead of caching, so it reflects later
        /// changes to the payload.
        /// </summary>
        public byte ArrStateNum => payLoad.ArrStateNum;

        public byte ArrStateByAttitude => payLoad.ArrStateByAttitude;

        public byte TsStateByAttitude => payLoad.TsStateByAttitude;

        public short ZStateByAttitude => payLoad.ZStateByAttitude;

        public ushort PressingState => payLoad.PressingState;

        public byte DarkDetection => payLoad.DarkDetection;
    }
}
