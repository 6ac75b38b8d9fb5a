/*
 * Copies a record of thirteen fields to and from a fixed 36-byte block. Fields are laid out by
 * falling width: one 64-bit value at offset 0, three signed 32-bit values at 8, 12 and 16, seven
 * 16-bit values from 20 to 32 in steps of two, and two single bytes at 34 and 35. Deserialize and
 * Serialize use the same offsets, so a record written and read back on the same host comes back
 * unchanged. Multi-byte fields go through BitConverter and so follow the host byte order.
 */
namespace CameraControl
{
    public class HilGpsPayload : IPayload
    {
        private ulong timeUsec;

        private int lat;

        private int lon;

        private int alt;

        private ushort eph;

        private ushort epv;

        private ushort vel;

        private short vn;

        private short ve;

        private short vd;

        private ushort cog;

        private byte fixType;

        private byte satellitesVisible;

        public byte GetMaxByteSize() => 36;

        /// <summary>
        /// payloadSize is ignored, and 36 bytes are read starting at offset. If fewer than 36 bytes
        /// remain, BitConverter throws partway through, and the fields read before that point have
        /// already been overwritten.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.timeUsec = System.BitConverter.ToUInt64(buffer, offset);
            // lat, lon and alt are signed 32-bit, so negative values round-trip. For example, -1
            // is stored as four 0xFF bytes and read back as -1.
            this.lat = System.BitConverter.ToInt32(buffer, offset + 8);
            this.lon = System.BitConverter.ToInt32(buffer, offset + 12);
            this.alt = System.BitConverter.ToInt32(buffer, offset + 16);
            // Signedness differs across the 16-bit fields: eph, epv, vel and cog are unsigned,
            // while vn, ve and vd are signed. The same raw bytes FF FF therefore read as 65535 in
            // the first group and as -1 in the second.
            this.eph = System.BitConverter.ToUInt16(buffer, offset + 20);
            this.epv = System.BitConverter.ToUInt16(buffer, offset + 22);
            this.vel = System.BitConverter.ToUInt16(buffer, offset + 24);
            this.vn = System.BitConverter.ToInt16(buffer, offset + 26);
            this.ve = System.BitConverter.ToInt16(buffer, offset + 28);
            this.vd = System.BitConverter.ToInt16(buffer, offset + 30);
            this.cog = System.BitConverter.ToUInt16(buffer, offset + 32);
            // The last two fields are single bytes, copied straight from the buffer with no
            // conversion or byte-order concern.
            this.fixType = buffer[offset + 34];
            this.satellitesVisible = buffer[offset + 35];
        }

        /// <summary>
        /// Writes the same layout starting at index and returns 36, the byte count, which matches
        /// GetMaxByteSize. The buffer needs at least 36 bytes free from index, or CopyTo throws. In
        /// that case the fields placed before the failure are already written.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // Each GetBytes call yields an array exactly the width of its field's type. Because of
            // that, the fixed offsets here must stay in step with the field types: widening a
            // field would overlap its neighbour.
            System.BitConverter.GetBytes(this.timeUsec).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.lat).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.lon).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.alt).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this.eph).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this.epv).CopyTo(buffer, index + 22);
            System.BitConverter.GetBytes(this.vel).CopyTo(buffer, index + 24);
            System.BitConverter.GetBytes(this.vn).CopyTo(buffer, index + 26);
            System.BitConverter.GetBytes(this.ve).CopyTo(buffer, index + 28);
            System.BitConverter.GetBytes(this.vd).CopyTo(buffer, index + 30);
            System.BitConverter.GetBytes(this.cog).CopyTo(buffer, index + 32);
            // The byte fields are stored directly, closing the 36-byte block at offsets 34 and 35.
            buffer[index + 34] = this.fixType;
            buffer[index + 35] = this.satellitesVisible;
            return 36;
        }

        public ulong TimeUsec
        {
            get
            {
                return this.timeUsec;
            }
            set
            {
                this.timeUsec = value;
            }
        }

        public int Lat
        {
            get
            {
                return this.lat;
            }
            set
            {
                this.lat = value;
            }
        }

        public int Lon
        {
            get
            {
                return this.lon;
            }
            set
            {
                this.lon = value;
            }
        }

        public int Alt
        {
            get
            {
                return this.alt;
            }
            set
            {
                this.alt = value;
            }
        }

        public ushort Eph
        {
            get
            {
                return this.eph;
            }
            set
            {
                this.eph = value;
            }
        }

        public ushort Epv
        {
            get
            {
                return this.epv;
            }
            set
            {
                this.epv = value;
            }
        }

        public ushort Vel
        {
            get
            {
                return this.vel;
            }
            set
            {
                this.vel = value;
            }
        }

        public short Vn
        {
            get
            {
                return this.vn;
            }
            set
            {
                this.vn = value;
            }
        }

        public short Ve
        {
            get
            {
                return this.ve;
            }
            set
            {
                this.ve = value;
            }
        }

        public short Vd
        {
            get
            {
                return this.vd;
            }
            set
            {
                this.vd = value;
            }
        }

        public ushort Cog
        {
            get
            {
                return this.cog;
            }
            set
            {
                this.cog = value;
            }
        }

        public byte FixType
        {
            get
            {
                return this.fixType;
            }
            set
            {
                this.fixType = value;
            }
        }

        public byte SatellitesVisible
        {
            get
            {
                return this.satellitesVisible;
            }
            set
            {
                this.satellitesVisible = value;
            }
        }
    }
}
