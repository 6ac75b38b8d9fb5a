/*
 * Holds a timestamp, three speed components and a 9-float covariance. Deserialize reads the 8-byte
 * timestamp at offset 0, floats at 8, 12 and 16, and covariance entries from offset 20 when they
 * fit. Serialize writes only the first 20 bytes.
 */
using System;

namespace CameraControl
{
    public class VisionSpeedEstimatePayload : IPayload
    {
        private ulong _usec;
        private float _x;
        private float _y;
        private float _z;
        private readonly float[] _covariance = new float[9];

        public byte GetMaxByteSize() => 255;

        /// <summary>
        /// The first 20 bytes are read without checking payloadSize.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _usec = BitConverter.ToUInt64(buffer, offset + 0);
            _x = BitConverter.ToSingle(buffer, offset + 8);
            _y = BitConverter.ToSingle(buffer, offset + 12);
            _z = BitConverter.ToSingle(buffer, offset + 16);
            // Entry i is read from offset 20 + 4i only when those 4 bytes end within payloadSize;
            // otherwise it becomes 0. For payloadSize 28, entries 0 and 1 are read and entries 2
            // to 8 are zeroed. All nine entries need a payloadSize of 56.
            for (int i = 0; i < _covariance.Length; i++)
                _covariance[i] = 20 + i * 4 + 4 <= payloadSize ? BitConverter.ToSingle(buffer, offset + 20 + i * 4) : 0f;
        }

        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(_usec).CopyTo(buffer, index + 0);
            BitConverter.GetBytes(_x).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(_y).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(_z).CopyTo(buffer, index + 16);
            // 20 is 8 + 3 × 4 field bytes; the covariance is not written.
            return 20;
        }

        public ulong Usec { get => _usec; set => _usec = value; }
        public float X { get => _x; set => _x = value; }
        public float Y { get => _y; set => _y = value; }
        public float Z { get => _z; set => _z = value; }
        public float[] Covariance => _covariance;
    }
}
