/*
 * Ties RcChannelsScaledPayload to message id 34, CRC extra byte 237 and the name
 * RC_CHANNELS_SCALED for the PacketV2 base, and keeps the payload in a private backing field.
 */
namespace CameraControl
{
    public class RcChannelsScaledPacket : PacketV2<RcChannelsScaledPayload>
    {
        public const int PacketMessageId = 34;
        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() { return 237; }
        private RcChannelsScaledPayload _payload;
        public override RcChannelsScaledPayload Payload { get => _payload; set => _payload = value; }
        public override string Name => "RC_CHANNELS_SCALED";
    }
}
