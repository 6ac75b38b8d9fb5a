/*
 * Holds a boot timestamp, latitude, longitude, two altitudes, three velocity components and a
 * heading, and copies them to or from a byte buffer as one 28-byte block. Fields are read and
 * written in one fixed order: a uint, four ints, three shorts and a ushort. Deserialize and
 * Serialize must therefore change together. Byte order follows BitConverter on the host.
 */
using System;

namespace CameraControl
{
    public class GlobalPositionIntPayload : IPayload
    {
        private uint _timeBootMs;
        private int _lat;
        private int _lon;
        private int _alt;
        private int _relativeAlt;
        private short _vx;
        private short _vy;
        private short _vz;
        private ushort _hdg;

        public byte GetMaxByteSize()
        {
            // 4 + 4 * 4 + 2 * 4 = 28 bytes. The last term counts the three shorts and the ushort
            // together, because each of them is 2 bytes.
            return sizeof(uint) + sizeof(int)*4 + sizeof (ushort) *4;
        }

        /// <summary>
        /// Reads 28 bytes from offset. A buffer shorter than offset + 28 makes BitConverter throw
        /// partway through, after the earlier fields have already been replaced.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _timeBootMs = BitConverter.ToUInt32(buffer, offset); offset += sizeof(uint);
            _lat = BitConverter.ToInt32(buffer, offset); offset += sizeof(int);
            _lon = BitConverter.ToInt32(buffer, offset); offset += sizeof(int);
            _alt = BitConverter.ToInt32(buffer, offset); offset += sizeof(int);
            _relativeAlt = BitConverter.ToInt32(buffer, offset); offset += sizeof(int);
            // From here the reads are 2 bytes wide, so the offsets relative to the start are: vx
            // at +20, vy at +22, vz at +24 and heading at +26.
            _vx = BitConverter.ToInt16(buffer, offset); offset += sizeof(short);
            _vy = BitConverter.ToInt16(buffer, offset); offset += sizeof(short);
            _vz = BitConverter.ToInt16(buffer, offset); offset += sizeof(short);
            _hdg = BitConverter.ToUInt16(buffer, offset);
        }

        /// <summary>
        /// Writes the same layout at index and returns 28, the count of bytes written, rather than
        /// the end position.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(_timeBootMs).CopyTo(buffer, index); index += sizeof(uint);
            BitConverter.GetBytes(_lat).CopyTo(buffer, index); index += sizeof(int);
            BitConverter.GetBytes(_lon).CopyTo(buffer, index); index += sizeof(int);
            BitConverter.GetBytes(_alt).CopyTo(buffer, index); index += sizeof(int);
            BitConverter.GetBytes(_relativeAlt).CopyTo(buffer, index); index += sizeof(int);
            BitConverter.GetBytes(_vx).CopyTo(buffer, index); index += sizeof(short);
            BitConverter.GetBytes(_vy).CopyTo(buffer, index); index += sizeof(short);
            BitConverter.GetBytes(_vz).CopyTo(buffer, index); index += sizeof(short);
            BitConverter.GetBytes(_hdg).CopyTo(buffer, index); index += sizeof(ushort);
            return GetMaxByteSize();
        }

        public uint TimeBootMs {
get { return _timeBootMs; }
            set { _timeBootMs = value; }
        }

        public int Lat {
get { return _lat; }
            set { _lat = value; }
        }

        public int Lon {
get { return _lon; }
            set { _lon = value; }
        }

        public int Alt {
get { return _alt; }
            set { _alt = value; }
        }

        public int RelativeAlt {
get { return _relativeAlt; }
            set { _relativeAlt = value; }
        }

        public short Vx {
get { return _vx; }
            set { _vx = value; }
        }

        public short Vy {
get { return _vy; }
            set { _vy = value; }
        }

        public short Vz {
get { return _vz; }
            set { _vz = value; }
        }

        public ushort Hdg {
get { return _hdg; }
            set { _hdg = value; }
        }
    }
}
