/*
 * Ties message id 103, the GetCrcEtra byte 208 and the name VISION_SPEED_ESTIMATE to a
 * VisionSpeedEstimatePayload held in a field.
 */
namespace CameraControl
{
    public class VisionSpeedEstimatePacket : PacketV2<VisionSpeedEstimatePayload>
    {
        public const int PacketMessageId = 103;

        /// <summary>
        /// Created here, so Payload is non-null until replaced by the setter.
        /// </summary>
        private VisionSpeedEstimatePayload _payload = new VisionSpeedEstimatePayload();

        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() => 208;
        public override VisionSpeedEstimatePayload Payload
        {
            get => _payload;
            set => _payload = value;
        }
        public override string Name => "VISION_SPEED_ESTIMATE";
    }
}
