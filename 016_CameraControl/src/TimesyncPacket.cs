/*
 * Pairs a TimesyncPayload with message id 111, CRC extra value 34 and the name TIMESYNC through
 * PacketV2 overrides. Each packet creates its own payload, which the setter can swap out.
 */
namespace CameraControl
{
    public class TimesyncPacket : PacketV2<TimesyncPayload>
    {
        public const int PacketMessageId = 111;

        private TimesyncPayload payload = new TimesyncPayload();

        public override int MessageId => PacketMessageId;

        public override byte GetCrcEtra() => 34;

        public override TimesyncPayload Payload
        {
            get
            {
                return this.payload;
            }
            set
            {
                this.payload = value;
            }
        }

        public override string Name => "TIMESYNC";
    }
}
