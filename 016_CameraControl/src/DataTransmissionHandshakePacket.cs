/*
 * Ties message identifier 130, the name DATA_TRANSMISSION_HANDSHAKE and a per-type byte taken from
 * CrcEtra to DataTransmissionHandshakePayload by overriding members of PacketV2. The payload lives
 * in one field that the Payload property reads and assigns directly, with no checks, so the getter
 * returns the same object the setter received.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// A DataTransmissionHandshake packet.
    /// </summary>
    public class DataTransmissionHandshakePacket : PacketV2<DataTransmissionHandshakePayload>
    {
        /// <summary>
        /// Identifier unique to messages of this type.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public const int PacketMessageId = 130;

        private DataTransmissionHandshakePayload payload;
        
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => PacketMessageId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() => CrcEtra.DataTransmissionHandshakePacket;

        public override DataTransmissionHandshakePayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.payload;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.payload = value;
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => "DATA_TRANSMISSION_HANDSHAKE";
        }
    }
}
