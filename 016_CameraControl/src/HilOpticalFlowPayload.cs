/*
 * Reads and writes HIL_OPTICAL_FLOW at fixed offsets in BitConverter byte order. The 8-byte time
 * comes first, eight 4-byte fields follow from offset 8 to 39, the 2-byte temperature sits at 40,
 * and the two single bytes take 42 and 43. Both directions use the same offsets, so the fields
 * round-trip unchanged.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// HIL_OPTICAL_FLOW (114), 44 bytes.
    /// </summary>
    public class HilOpticalFlowPayload : IPayload
    {
        public ulong TimeUsec { get; set; }

        public uint IntegrationTimeUs { get; set; }

        public float IntegratedX { get; set; }

        public float IntegratedY { get; set; }

        public float IntegratedXgyro { get; set; }

        public float IntegratedYgyro { get; set; }

        public float IntegratedZgyro { get; set; }

        public uint TimeDeltaDistanceUs { get; set; }

        public float Distance { get; set; }

        /// <summary>
        /// This is the only 2-byte field; it sits at offset 40, right after the last 4-byte field.
        /// </summary>
        public short Temperature { get; set; }

        public byte SensorId { get; set; }

        public byte Quality { get; set; }

        /// <summary>
        /// 44 = 8 + 8 × 4 + 2 + 1 + 1.
        /// </summary>
        public byte GetMaxByteSize() => 44;

        /// <summary>
        /// payloadSize is ignored, and all 44 bytes from offset are read, so the buffer must hold
        /// offset + 44 bytes.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeUsec = BitConverter.ToUInt64(buffer, offset);
            this.IntegrationTimeUs = BitConverter.ToUInt32(buffer, offset + 8);
            this.IntegratedX = BitConverter.ToSingle(buffer, offset + 12);
            this.IntegratedY = BitConverter.ToSingle(buffer, offset + 16);
            this.IntegratedXgyro = BitConverter.ToSingle(buffer, offset + 20);
            this.IntegratedYgyro = BitConverter.ToSingle(buffer, offset + 24);
            this.IntegratedZgyro = BitConverter.ToSingle(buffer, offset + 28);
            this.TimeDeltaDistanceUs = BitConverter.ToUInt32(buffer, offset + 32);
            this.Distance = BitConverter.ToSingle(buffer, offset + 36);
            this.Temperature = BitConverter.ToInt16(buffer, offset + 40);
            this.SensorId = buffer[offset + 42];
            this.Quality = buffer[offset + 43];
        }

        /// <summary>
        /// Always writes all 44 bytes from index and returns 44, regardless of the values.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.TimeUsec).CopyTo(buffer, index);
            BitConverter.GetBytes(this.IntegrationTimeUs).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.IntegratedX).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.IntegratedY).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.IntegratedXgyro).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.IntegratedYgyro).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(this.IntegratedZgyro).CopyTo(buffer, index + 28);
            BitConverter.GetBytes(this.TimeDeltaDistanceUs).CopyTo(buffer, index + 32);
            BitConverter.GetBytes(this.Distance).CopyTo(buffer, index + 36);
            BitConverter.GetBytes(this.Temperature).CopyTo(buffer, index + 40);
            buffer[index + 42] = this.SensorId;
            buffer[index + 43] = this.Quality;
            return 44;
        }
    }
}
