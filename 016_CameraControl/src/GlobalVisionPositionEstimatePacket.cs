/*
 * Ties message id 101, the GetCrcEtra byte 102 and the name GLOBAL_VISION_POSITION_ESTIMATE to a
 * GlobalVisionPositionEstimatePayload held in a field.
 */
namespace CameraControl
{
    public class GlobalVisionPositionEstimatePacket : PacketV2<GlobalVisionPositionEstimatePayload>
    {
        public const int PacketMessageId = 101;

        /// <summary>
        /// Created here, so Payload is never null until a caller assigns one; the setter swaps in
        /// the caller's object.
        /// </summary>
        private GlobalVisionPositionEstimatePayload _payload = new GlobalVisionPositionEstimatePayload();

        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() => 102;
        public override GlobalVisionPositionEstimatePayload Payload
        {
            get => _payload;
            set => _payload = value;
        }
        public override string Name => "GLOBAL_VISION_POSITION_ESTIMATE";
    }
}
