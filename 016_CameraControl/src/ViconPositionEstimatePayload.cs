/*
 * Converts VICON_POSITION_ESTIMATE between a 32-byte buffer and properties: an 8-byte unsigned
 * time at 0, then six floats at 8, 12, 16, 20, 24 and 28, each through BitConverter in host byte
 * order. Deserialize ignores payloadSize and relies on DecodePayload having padded a trimmed frame
 * with zeros, so an unsent Yaw reads as 0.
 */
namespace CameraControl
{
    using System;

    /// <summary>
    /// VICON_POSITION_ESTIMATE (104), 32 bytes: the time, then position and attitude as floats.
    /// </summary>
    public class ViconPositionEstimatePayload : IPayload
    {
        public ulong Usec { get; set; }

        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }

        public float Roll { get; set; }

        public float Pitch { get; set; }

        public float Yaw { get; set; }

        public byte GetMaxByteSize() => 32;

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Usec = BitConverter.ToUInt64(buffer, offset);
            this.X = BitConverter.ToSingle(buffer, offset + 8);
            this.Y = BitConverter.ToSingle(buffer, offset + 12);
            this.Z = BitConverter.ToSingle(buffer, offset + 16);
            this.Roll = BitConverter.ToSingle(buffer, offset + 20);
            this.Pitch = BitConverter.ToSingle(buffer, offset + 24);
            this.Yaw = BitConverter.ToSingle(buffer, offset + 28);
        }

        /// <summary>
        /// Needs 32 writable bytes from index and returns 32; the last float, Yaw, fills index + 28
        /// to index + 31.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(this.Usec).CopyTo(buffer, index);
            BitConverter.GetBytes(this.X).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.Y).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.Z).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.Roll).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.Pitch).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(this.Yaw).CopyTo(buffer, index + 28);
            return 32;
        }
    }
}
