/*
 * Ties message id 102, the GetCrcEtra byte 158 and the name VISION_POSITION_ESTIMATE to a
 * VisionPositionEstimatePayload held in a field.
 */
namespace CameraControl
{
    public class VisionPositionEstimatePacket : PacketV2<VisionPositionEstimatePayload>
    {
        public const int PacketMessageId = 102;

        /// <summary>
        /// Created here, so Payload is non-null until a caller assigns another object.
        /// </summary>
        private VisionPositionEstimatePayload _payload = new VisionPositionEstimatePayload();

        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() => 158;
        public override VisionPositionEstimatePayload Payload
        {
            get => _payload;
            set => _payload = value;
        }
        public override string Name => "VISION_POSITION_ESTIMATE";
    }
}
