/*
 * Converts SERVO_OUTPUT_RAW between a 37-byte buffer and properties, with BitConverter in host
 * byte order. Deserialize ignores payloadSize and relies on DecodePayload having zero-padded a
 * trimmed frame, so unsent extension servos read as 0.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// SERVO_OUTPUT_RAW (36), 37 bytes: the time, servos 1 to 8, the port, then the extension
    /// servos 9 to 16.
    /// </summary>
    public class ServoOutputRawPayload : IPayload
    {
        public uint TimeUsec { get; set; }

        /// <summary>
        /// Servos 1 to 16 in µs, at index 0 to 15.
        /// </summary>
        public ushort[] ServoRaw { get; } = new ushort[16];

        public byte Port { get; set; }

        public byte GetMaxByteSize() => 37;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeUsec = BitConverter.ToUInt32(buffer, offset);
            // One loop fills both halves: slot i comes from offset 4 + 2i and slot i + 8 from 21 +
            // 2i, because the Port byte at 20 sits between the groups. For i = 7 these are offsets
            // 18 and 35, so the last servo ends at byte 36.
            for (var i = 0; i < 8; i++)
            {
                this.ServoRaw[i] = BitConverter.ToUInt16(buffer, offset + 4 + 2 * i);
                this.ServoRaw[i + 8] = BitConverter.ToUInt16(buffer, offset + 21 + 2 * i);
            }
            this.Port = buffer[offset + 20];
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.TimeUsec).CopyTo(buffer, index);
            for (var i = 0; i < 8; i++)
            {
                BitConverter.GetBytes(this.ServoRaw[i]).CopyTo(buffer, index + 4 + 2 * i);
                BitConverter.GetBytes(this.ServoRaw[i + 8]).CopyTo(buffer, index + 21 + 2 * i);
            }
            buffer[index + 20] = this.Port;
            return 37;
        }
    }
}
