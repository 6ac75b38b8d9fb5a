/*
 * Ties ManualControlPayload to message id 69 and the name MANUAL_CONTROL by overriding PacketV2
 * members, with GetCrcEtra fixed at 243.
 */
namespace CameraControl
{
    public class ManualControlPacket : PacketV2<ManualControlPayload>
    {
        public const int PacketMessageId = 69;

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra()
        {
            return 243;
        }

        /// <summary>
        /// Message payload
        /// </summary>
        private ManualControlPayload payload;

        /// <summary>
        /// Message payload
        /// </summary>
        public override ManualControlPayload Payload
        {
            // Held by reference, not copied; null until a caller sets it.
            get => payload;
            set => payload = value;
        }

        public override string Name => "MANUAL_CONTROL";
    }
}
