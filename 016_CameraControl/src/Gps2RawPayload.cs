/*
 * Holds one GPS2_RAW reading and converts it to and from its 35-byte wire form. Deserialize and
 * Serialize use the same fixed offsets, with the fields ordered from widest to narrowest: one
 * 8-byte, four 4-byte, four 2-byte and three 1-byte values. Any change to one method must
 * therefore be matched in the other and in GetMaxByteSize. The properties are plain storage with
 * no range checks, so any value a caller sets is written out as is.
 */
using System;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    public class Gps2RawPayload : IPayload
    {
        private ulong _timeUsec;

        private int _lat;

        private int _lon;

        private int _alt;

        private uint _dgpsAge;

        private ushort _eph;

        private ushort _epv;

        private ushort _vel;

        private ushort _cog;

        /// <summary>
        /// Kept as the enum in memory, but it occupies a single byte on the wire.
        /// </summary>
        private GpsFixType _fixType;

        private byte _satellitesVisible;

        private byte _dgpsNumch;

        /// <summary>
        /// Fixed length 8 + 4×4 + 2×4 + 1×3 = 35. It equals the count Serialize returns and the pad
        /// size Deserialize uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 35;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            int actualIdx;
            int actualOffset;
            actualOffset = 35;
            // When fewer than 35 bytes lie past offset, the bytes that are there are copied into a
            // zero-filled 35-byte array, and decoding restarts at that array's start. Missing
            // trailing fields therefore read as zero. Example: a 30-byte buffer at offset 0 copies
            // 30 bytes, so Cog, FixType, SatellitesVisible and DgpsNumch all come out as 0.
            if (actualOffset + offset > buffer.Length)
            {
                actualIdx = buffer.Length - offset;
                byte[] destinationArray = new byte[actualOffset];
                Array.Copy(buffer, offset, destinationArray, 0, (actualIdx < 0) ? 0 : actualIdx);
                buffer = destinationArray;
                offset = 0;
            }
            unchecked
            {
                TimeUsec = buffer.ByteArrayToStructure<ulong>(offset);
                Lat = buffer.ByteArrayToStructure<int>(offset + 8);
                Lon = buffer.ByteArrayToStructure<int>(offset + 12);
                Alt = buffer.ByteArrayToStructure<int>(offset + 16);
                DgpsAge = buffer.ByteArrayToStructure<uint>(offset + 20);
                Eph = buffer.ByteArrayToStructure<ushort>(offset + 24);
                Epv = buffer.ByteArrayToStructure<ushort>(offset + 26);
                Vel = buffer.ByteArrayToStructure<ushort>(offset + 28);
                Cog = buffer.ByteArrayToStructure<ushort>(offset + 30);
                // Any byte is cast straight to the enum, including values the enum does not name.
                FixType = (GpsFixType)buffer.ByteArrayToStructure<byte>(offset + 32);
                SatellitesVisible = buffer.ByteArrayToStructure<byte>(offset + 33);
                DgpsNumch = buffer.ByteArrayToStructure<byte>(offset + 34);
            }
        }

        /// <summary>
        /// Writes to the same offsets Deserialize reads. No length is checked, so the caller must
        /// supply at least index + 35 bytes. BitConverter emits the host's byte order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(TimeUsec).CopyTo(buffer, index);
            BitConverter.GetBytes(Lat).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(Lon).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(Alt).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(DgpsAge).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(Eph).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(Epv).CopyTo(buffer, index + 26);
            BitConverter.GetBytes(Vel).CopyTo(buffer, index + 28);
            BitConverter.GetBytes(Cog).CopyTo(buffer, index + 30);
            // The cast keeps only the low byte of the enum value, to fit the single wire slot.
            buffer[index + 32] = (byte)FixType;
            buffer[index + 33] = SatellitesVisible;
            buffer[index + 34] = DgpsNumch;
            return 35;
        }

        /// <summary>
        /// Time since boot
        /// </summary>
        public ulong TimeUsec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _timeUsec; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _timeUsec = value; }
        }

        /// <summary>
        /// Latitude (WGS84)
        /// </summary>
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lat; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lat = value; }
        }

        /// <summary>
        /// Longitude (WGS84)
        /// </summary>
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lon; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lon = value; }
        }

        /// <summary>
        /// Altitude (WGS84)
        /// </summary>
        public int Alt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _alt; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _alt = value; }
        }

        /// <summary>
        /// Age of DGPS info
        /// </summary>
        public uint DgpsAge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dgpsAge; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dgpsAge = value; }
        }

        /// <summary>
        /// GPS HDOP horizontal dilution of position (unitless). If unknown, set to: UINT16_MAX
        /// </summary>
        public ushort Eph
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _eph; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _eph = value; }
        }

        /// <summary>
        /// GPS VDOP vertical dilution of position (unitless). If unknown, set to: UINT16_MAX
        /// </summary>
        public ushort Epv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _epv; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _epv = value; }
        }

        /// <summary>
        /// GPS ground speed. If unknown, set to: UINT16_MAX
        /// </summary>
        public ushort Vel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _vel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _vel = value; }
        }

        /// <summary>
        /// Course over ground (NOT heading, but direction of movement) in degrees * 100, 0.0..359.99 degrees. If unknown, set to: UINT16_MAX
        /// </summary>
        public ushort Cog
        {
            // Example: a course of 90.5 degrees is stored as 9050.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cog; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _cog = value; }
        }

        /// <summary>
        /// GPS fix type.
        /// </summary>
        public GpsFixType FixType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _fixType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _fixType = value; }
        }

        /// <summary>
        /// Number of satellites visible. If unknown, set to 255
        /// </summary>
        public byte SatellitesVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _satellitesVisible; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _satellitesVisible = value; }
        }

        /// <summary>
        /// Number of DGPS satellites
        /// </summary>
        public byte DgpsNumch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dgpsNumch; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dgpsNumch = value; }
        }
    }
}
