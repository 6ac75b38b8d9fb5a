/*
 * Converts RAW_PRESSURE between bytes and properties at fixed offsets, with BitConverter in host
 * byte order. DecodePayload pads a trimmed frame with zeros up to 16 bytes before Deserialize
 * runs, so a reading the sender dropped as trailing zeros comes back as 0.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// RAW_PRESSURE (28), 16 bytes: the time and four raw ADC readings.
    /// </summary>
    public class RawPressurePayload : IPayload
    {
        public ulong TimeUsec { get; set; }

        public short PressAbs { get; set; }

        public short PressDiff1 { get; set; }

        public short PressDiff2 { get; set; }

        public short Temperature { get; set; }

        public byte GetMaxByteSize() => 16;

        /// <summary>
        /// payloadSize is not consulted: the 8-byte time fills offsets 0 to 7, and the four shorts
        /// follow at 8, 10, 12 and 14.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeUsec = BitConverter.ToUInt64(buffer, offset);
            this.PressAbs = BitConverter.ToInt16(buffer, offset + 8);
            this.PressDiff1 = BitConverter.ToInt16(buffer, offset + 10);
            this.PressDiff2 = BitConverter.ToInt16(buffer, offset + 12);
            this.Temperature = BitConverter.ToInt16(buffer, offset + 14);
        }

        /// <summary>
        /// Writes all 16 bytes from index and returns 16 whatever the values; EncoderPayload trims
        /// the trailing zeros afterwards.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.TimeUsec).CopyTo(buffer, index);
            BitConverter.GetBytes(this.PressAbs).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.PressDiff1).CopyTo(buffer, index + 10);
            BitConverter.GetBytes(this.PressDiff2).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.Temperature).CopyTo(buffer, index + 14);
            return 16;
        }
    }
}
