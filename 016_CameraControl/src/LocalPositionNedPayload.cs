/*
 * Holds a boot timestamp, three position values and three velocity values, and copies them to or
 * from a byte buffer as one 28-byte block: a uint followed by six floats. A round trip depends on
 * Deserialize and Serialize using the same field order. Byte order follows BitConverter on the
 * host.
 */
using System;

namespace CameraControl
{
    public class LocalPositionNedPayload : IPayload
    {
        private uint _timeBootMs;
        private float _x;
        private float _y;
        private float _z;
        private float _vx;
        private float _vy;
        private float _vz;

        public byte GetMaxByteSize()
        {
            // 4 + 4 * 6 = 28 bytes, the same value Serialize returns.
            return sizeof(uint) + sizeof(float) * 6;
        }

        /// <summary>
        /// Reads offset through offset + 27: timestamp at +0, x, y and z at +4, +8 and +12, and
        /// velocities at +16, +20 and +24. A shorter buffer makes BitConverter throw.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _timeBootMs = BitConverter.ToUInt32(buffer, offset); offset += sizeof(uint);
            _x = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _y = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _z = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _vx = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _vy = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _vz = BitConverter.ToSingle(buffer, offset);
        }

        /// <summary>
        /// Writes at index in the order Deserialize reads, and CopyTo throws if fewer than 28 bytes
        /// remain. Returns the byte count, not the new index.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(_timeBootMs).CopyTo(buffer, index); index += sizeof(uint);
            BitConverter.GetBytes(_x).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_y).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_z).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_vx).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_vy).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_vz).CopyTo(buffer, index); index += sizeof(float);
            return GetMaxByteSize();
        }

        public uint TimeBootMs {
get { return _timeBootMs; }
            set { _timeBootMs = value; }
        }

        public float X {
get { return _x; }
            set { _x = value; }
        }

        public float Y {
get { return _y; }
            set { _y = value; }
        }

        public float Z {
get { return _z; }
            set { _z = value; }
        }

        public float Vx {
get { return _vx; }
            set { _vx = value; }
        }

        public float Vy {
get { return _vy; }
            set { _vy = value; }
        }

        public float Vz {
get { return _vz; }
            set { _vz = value; }
        }
    }
}
