/*
 * Maps HIL_RC_INPUTS_RAW's time, twelve channels and rssi to a 33-byte layout. Channel i sits at
 * offset 8 + 2i, so channel index 11 ends at byte 31 and rssi takes byte 32.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// HIL_RC_INPUTS_RAW (92), 33 bytes: the time, twelve 2-byte channel values, then rssi.
    /// </summary>
    public class HilRcInputsRawPayload : IPayload
    {
        public ulong TimeUsec { get; set; }

        /// <summary>
        /// Channels 1 to 12 in µs, at index 0 to 11.
        /// </summary>
        public ushort[] ChanRaw { get; } = new ushort[12];

        public byte Rssi { get; set; }

        /// <summary>
        /// 33 = 8 + 12 × 2 + 1.
        /// </summary>
        public byte GetMaxByteSize() => 33;

        /// <summary>
        /// payloadSize is ignored; all 33 bytes are read into the existing ChanRaw array, which is
        /// never replaced.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeUsec = BitConverter.ToUInt64(buffer, offset);
            for (var i = 0; i < 12; i++)
            {
                this.ChanRaw[i] = BitConverter.ToUInt16(buffer, offset + 8 + 2 * i);
            }
            this.Rssi = buffer[offset + 32];
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.TimeUsec).CopyTo(buffer, index);
            for (var i = 0; i < 12; i++)
            {
                BitConverter.GetBytes(this.ChanRaw[i]).CopyTo(buffer, index + 8 + 2 * i);
            }
            buffer[index + 32] = this.Rssi;
            return 33;
        }
    }
}
