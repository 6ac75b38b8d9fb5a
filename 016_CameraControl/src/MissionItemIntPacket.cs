/*
 * Ties MissionItemIntPayload to message id 73 and the name MISSION_ITEM_INT by overriding PacketV2
 * members.
 */
namespace CameraControl
{
    public class MissionItemIntPacket : PacketV2<MissionItemIntPayload>
    {
        public const int PacketMessageId = 73;

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra()
        {
            // Unlike the other packets here, this byte is read from a constant on the payload
            // class instead of a literal.
            return MissionItemIntPayload.TargetEtra;
        }

        /// <summary>
        /// Message payload
        /// </summary>
        private MissionItemIntPayload payload;

        /// <summary>
        /// Message payload
        /// </summary>
        public override MissionItemIntPayload Payload
        {
            get => payload;
            set => payload = value;
        }

        public override string Name => "MISSION_ITEM_INT";
    }
}
