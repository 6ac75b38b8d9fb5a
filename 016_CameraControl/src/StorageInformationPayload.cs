/*
 * Converts STORAGE_INFORMATION between bytes and properties field by field, with multi-byte values
 * going through BitConverter in host byte order. DecodePayload pads a trimmed frame with zeros up
 * to 27 bytes. A sender that dropped trailing zero status or count bytes therefore still yields 0
 * here, and the read does not run past the end.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// STORAGE_INFORMATION (261), 27 bytes: the time, five float capacities and speeds, then the
    /// storage id, count and status.
    /// </summary>
    public class StorageInformationPayload : IPayload
    {
        public uint TimeBootMs { get; set; }

        public float TotalCapacity { get; set; }

        public float UsedCapacity { get; set; }

        public float AvailableCapacity { get; set; }

        public float ReadSpeed { get; set; }

        public float WriteSpeed { get; set; }

        public byte StorageId { get; set; }

        public byte StorageCount { get; set; }

        public byte Status { get; set; }

        public byte GetMaxByteSize() => 27;

        /// <summary>
        /// payloadSize is not consulted; the reads expect at least 27 readable bytes from offset.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.TimeBootMs = BitConverter.ToUInt32(buffer, offset);
            this.TotalCapacity = BitConverter.ToSingle(buffer, offset + 4);
            this.UsedCapacity = BitConverter.ToSingle(buffer, offset + 8);
            this.AvailableCapacity = BitConverter.ToSingle(buffer, offset + 12);
            this.ReadSpeed = BitConverter.ToSingle(buffer, offset + 16);
            this.WriteSpeed = BitConverter.ToSingle(buffer, offset + 20);
            // The three one-byte fields sit at 24, 25 and 26, straight after the fifth float,
            // which ends at byte 23.
            this.StorageId = buffer[offset + 24];
            this.StorageCount = buffer[offset + 25];
            this.Status = buffer[offset + 26];
        }

        /// <summary>
        /// Writes all 27 bytes from index and returns 27 whatever their values; EncoderPayload
        /// trims the trailing zeros.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.TimeBootMs).CopyTo(buffer, index);
            BitConverter.GetBytes(this.TotalCapacity).CopyTo(buffer, index + 4);
            BitConverter.GetBytes(this.UsedCapacity).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.AvailableCapacity).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.ReadSpeed).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.WriteSpeed).CopyTo(buffer, index + 20);
            buffer[index + 24] = this.StorageId;
            buffer[index + 25] = this.StorageCount;
            buffer[index + 26] = this.Status;
            return 27;
        }
    }
}
