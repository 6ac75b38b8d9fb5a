/*
 * Ties message id 104, the GetCrcEtra byte 56 and the name VICON_POSITION_ESTIMATE to a
 * ViconPositionEstimatePayload held in a field.
 */
namespace CameraControl
{
    public class ViconPositionEstimatePacket : PacketV2<ViconPositionEstimatePayload>
    {
        public const int PacketMessageId = 104;

        /// <summary>
        /// Created here, so Payload is non-null until a caller assigns another object.
        /// </summary>
        private ViconPositionEstimatePayload _payload = new ViconPositionEstimatePayload();

        public override int MessageId => PacketMessageId;
        public override byte GetCrcEtra() => 56;
        public override ViconPositionEstimatePayload Payload
        {
            get => _payload;
            set => _payload = value;
        }
        public override string Name => "VICON_POSITION_ESTIMATE";
    }
}
