/*
 * Ties RcChannelsOverridePayload to message id 70 and the name RC_CHANNELS_OVERRIDE by overriding
 * PacketV2 members, with GetCrcEtra fixed at 124.
 */
namespace CameraControl
{
    public class RcChannelsOverridePacket : PacketV2<RcChannelsOverridePayload>
    {
        public const int PacketMessageId = 70;

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra()
        {
            return 124;
        }

        /// <summary>
        /// Message payload
        /// </summary>
        private RcChannelsOverridePayload payload;

        /// <summary>
        /// Message payload
        /// </summary>
        public override RcChannelsOverridePayload Payload
        {
            // Held by reference, not copied; null until a caller sets it.
            get => payload;
            set => payload = value;
        }

        public override string Name => "RC_CHANNELS_OVERRIDE";
    }
}
