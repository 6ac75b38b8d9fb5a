/*
 * Holds a boot timestamp, four quaternion components and three rotation rates, and copies them to
 * or from a byte buffer as one 32-byte block. Deserialize and Serialize walk the fields in the
 * same fixed order, one uint then seven floats, so changing the order in one method and not the
 * other breaks a round trip. Byte order is whatever BitConverter uses on the host machine.
 */
using System;

namespace CameraControl
{
    public class AttitudeQuaternionPayload : IPayload
    {
        private uint _timeBootMs;
        private float _q1;
        private float _q2;
        private float _q3;
        private float _q4;
        private float _rollspeed;
        private float _pitchspeed;
        private float _yawspeed;

        public byte GetMaxByteSize()
        {
            // Fixed size: 4 + 4 * 7 = 32 bytes, which Serialize also returns as its byte count.
            return sizeof (uint) + sizeof (float)*7;
        }

        /// <summary>
        /// Reads 32 bytes starting at offset. If fewer than 32 bytes remain past offset,
        /// BitConverter throws partway through, after the earlier fields have already been
        /// overwritten.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _timeBootMs = BitConverter.ToUInt32(buffer, offset); offset += sizeof(uint);
            _q1 = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _q2 = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _q3 = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _q4 = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _rollspeed = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            _pitchspeed = BitConverter.ToSingle(buffer, offset); offset += sizeof(float);
            // The last read does not advance offset, since no field follows it.
            _yawspeed = BitConverter.ToSingle(buffer, offset);
        }

        /// <summary>
        /// Writes the same 32 bytes at index, and CopyTo throws if they do not fit. Returns the
        /// count written rather than the end position, so the caller must add it to index itself.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(_timeBootMs).CopyTo(buffer, index); index += sizeof(uint);
            BitConverter.GetBytes(_q1).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_q2).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_q3).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_q4).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_rollspeed).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_pitchspeed).CopyTo(buffer, index); index += sizeof(float);
            BitConverter.GetBytes(_yawspeed).CopyTo(buffer, index); index += sizeof(float);
            return GetMaxByteSize();
        }

        public uint TimeBootMs {
get { return _timeBootMs; }
            set { _timeBootMs = value; }
        }

        public float Q1 {
get { return _q1; }
            set { _q1 = value; }
        }

        public float Q2 {
get { return _q2; }
            set { _q2 = value; }
        }

        public float Q3 {
get { return _q3; }
            set { _q3 = value; }
        }

        public float Q4 {
get { return _q4; }
            set { _q4 = value; }
        }

        public float Rollspeed {
get { return _rollspeed; }
            set { _rollspeed = value; }
        }

        public float Pitchspeed {
get { return _pitchspeed; }
            set { _pitchspeed = value; }
        }

        public float Yawspeed {
get { return _yawspeed; }
            set { _yawspeed = value; }
        }
    }
}
