/*
 * Holds a timestamp, an x/y/z position and roll, pitch and yaw, and moves them to and from a fixed
 * 32-byte layout. The timestamp is an unsigned 8-byte value at offset 0, and the six 4-byte floats
 * follow at 8, 12, 16, 20, 24 and 28. Deserialize reads that layout from a buffer, and Serialize
 * writes it and returns the byte count. BitConverter uses the machine's native byte order for
 * both. The 360-float covariance array is only handed out through Covariance; neither method reads
 * or writes it.
 */
using System;

namespace CameraControl
{
    public class GlobalVisionPositionEstimatePayload : IPayload
    {
        private ulong _usec;
        private float _x;
        private float _y;
        private float _z;
        private float _roll;
        private float _pitch;
        private float _yaw;
        /// <summary>
        /// Allocated once; Covariance returns this same array, so callers fill it in place.
        /// </summary>
        private readonly float[] _covariance = new float[360];

        /// <summary>
        /// 255 is a fixed upper bound, well above the 32 bytes Serialize writes.
        /// </summary>
        public byte GetMaxByteSize() => 255;

        /// <summary>
        /// payloadSize is ignored here; the buffer must hold 32 bytes from offset, or BitConverter
        /// throws.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _usec = BitConverter.ToUInt64(buffer, offset + 0);
            _x = BitConverter.ToSingle(buffer, offset + 8);
            _y = BitConverter.ToSingle(buffer, offset + 12);
            _z = BitConverter.ToSingle(buffer, offset + 16);
            _roll = BitConverter.ToSingle(buffer, offset + 20);
            _pitch = BitConverter.ToSingle(buffer, offset + 24);
            _yaw = BitConverter.ToSingle(buffer, offset + 28);
        }

        /// <summary>
        /// Needs 32 free bytes from index; each GetBytes builds a temporary array that is then
        /// copied into place.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(_usec).CopyTo(buffer, index + 0);
            BitConverter.GetBytes(_x).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(_y).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(_z).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(_roll).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(_pitch).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(_yaw).CopyTo(buffer, index + 28);
            // 32 is 8 + 6 × 4 field bytes; the covariance is not written.
            return 32;
        }

        public ulong Usec { get => _usec; set => _usec = value; }
        public float X { get => _x; set => _x = value; }
        public float Y { get => _y; set => _y = value; }
        public float Z { get => _z; set => _z = value; }
        public float Roll { get => _roll; set => _roll = value; }
        public float Pitch { get => _pitch; set => _pitch = value; }
        public float Yaw { get => _yaw; set => _yaw = value; }
        public float[] Covariance => _covariance;
    }
}
