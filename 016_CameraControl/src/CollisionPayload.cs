/*
 * Copies the COLLISION fields to and from a fixed 19-byte layout. The four 4-byte values come
 * first, at offsets 0, 4, 8 and 12, and the three single bytes follow at 16 to 18. Deserialize and
 * Serialize use the same offsets, so serialized fields read back unchanged.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// COLLISION (247), 19 bytes: the id and three float distances, then the three byte fields.
    /// </summary>
    public class CollisionPayload : IPayload
    {
        public uint Id { get; set; }

        public float TimeToMinimumDelta { get; set; }

        public float AltitudeMinimumDelta { get; set; }

        public float HorizontalMinimumDelta { get; set; }

        public byte Src { get; set; }

        public byte Action { get; set; }

        public byte ThreatLevel { get; set; }

        /// <summary>
        /// 19 = 4 for the id + 3 × 4 for the floats + 3 single bytes.
        /// </summary>
        public byte GetMaxByteSize() => 19;

        /// <summary>
        /// payloadSize is ignored, and all 19 bytes from offset are read, so the buffer must hold
        /// at least offset + 19 bytes.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Id = BitConverter.ToUInt32(buffer, offset);
            this.TimeToMinimumDelta = BitConverter.ToSingle(buffer, offset + 4);
            this.AltitudeMinimumDelta = BitConverter.ToSingle(buffer, offset + 8);
            this.HorizontalMinimumDelta = BitConverter.ToSingle(buffer, offset + 12);
            this.Src = buffer[offset + 16];
            this.Action = buffer[offset + 17];
            this.ThreatLevel = buffer[offset + 18];
        }

        /// <summary>
        /// Always writes all 19 bytes from index and returns 19, whatever the field values.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.Id).CopyTo(buffer, index);
            BitConverter.GetBytes(this.TimeToMinimumDelta).CopyTo(buffer, index + 4);
            BitConverter.GetBytes(this.AltitudeMinimumDelta).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.HorizontalMinimumDelta).CopyTo(buffer, index + 12);
            buffer[index + 16] = this.Src;
            buffer[index + 17] = this.Action;
            buffer[index + 18] = this.ThreatLevel;
            return 19;
        }
    }
}
