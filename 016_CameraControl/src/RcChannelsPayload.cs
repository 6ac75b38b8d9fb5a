/*
 * Maps a fixed 42-byte record onto named fields and back: a 32-bit value first, then eighteen
 * 16-bit channel values, then two single bytes. Deserialize reads each field from a buffer at a
 * given offset, and Serialize writes them to the same positions, so the two methods must keep
 * identical offsets. The properties give unchecked read and write access to each field. Nothing
 * ties Chancount to how many channel fields are filled.
 */
namespace CameraControl
{
    using System.Runtime.CompilerServices;

    public class RcChannelsPayload : IPayload
    {
        /// <summary>
        /// Occupies bytes 0 to 3. It is the only four-byte field, which is why the channels start
        /// at offset 4.
        /// </summary>
        private uint timeBootMs;

        /// <summary>
        /// First of eighteen 16-bit channel fields. Channel N sits at offset 4 + 2 × (N − 1), so
        /// chan1Raw is at 4 and chan2Raw at 6.
        /// </summary>
        private ushort chan1Raw;

        private ushort chan2Raw;

        private ushort chan3Raw;

        private ushort chan4Raw;

        private ushort chan5Raw;

        private ushort chan6Raw;

        private ushort chan7Raw;

        private ushort chan8Raw;

        private ushort chan9Raw;

        private ushort chan10Raw;

        private ushort chan11Raw;

        private ushort chan12Raw;

        private ushort chan13Raw;

        private ushort chan14Raw;

        private ushort chan15Raw;

        private ushort chan16Raw;

        private ushort chan17Raw;

        /// <summary>
        /// Last channel, at 4 + 2 × 17 = 38, ending at byte 39 just before the two single-byte
        /// fields.
        /// </summary>
        private ushort chan18Raw;

        /// <summary>
        /// Byte 40. It is stored as given, with no check against the eighteen channel fields.
        /// </summary>
        private byte chancount;

        /// <summary>
        /// Byte 41, the final byte of the 42-byte record.
        /// </summary>
        private byte rssi;

        /// <summary>
        /// Sum of the field widths: 4 + 18 × 2 + 1 + 1 = 42. It matches the count Serialize
        /// returns.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 42;
        }

        /// <summary>
        /// Reads all 42 bytes whatever payloadSize says, so the buffer must reach offset + 42 or a
        /// read past its end throws. A shorter payload is not zero-filled here. If a read throws
        /// partway through, the fields already read keep their new values.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // BitConverter follows the host's byte order, and Serialize uses it too, so data
            // round-trips on the same host but the byte order in the buffer depends on the
            // platform.
            this.timeBootMs = System.BitConverter.ToUInt32(buffer, offset);
            this.chan1Raw = System.BitConverter.ToUInt16(buffer, offset + 4);
            this.chan2Raw = System.BitConverter.ToUInt16(buffer, offset + 6);
            this.chan3Raw = System.BitConverter.ToUInt16(buffer, offset + 8);
            this.chan4Raw = System.BitConverter.ToUInt16(buffer, offset + 10);
            this.chan5Raw = System.BitConverter.ToUInt16(buffer, offset + 12);
            this.chan6Raw = System.BitConverter.ToUInt16(buffer, offset + 14);
            this.chan7Raw = System.BitConverter.ToUInt16(buffer, offset + 16);
            this.chan8Raw = System.BitConverter.ToUInt16(buffer, offset + 18);
            this.chan9Raw = System.BitConverter.ToUInt16(buffer, offset + 20);
            this.chan10Raw = System.BitConverter.ToUInt16(buffer, offset + 22);
            this.chan11Raw = System.BitConverter.ToUInt16(buffer, offset + 24);
            this.chan12Raw = System.BitConverter.ToUInt16(buffer, offset + 26);
            this.chan13Raw = System.BitConverter.ToUInt16(buffer, offset + 28);
            this.chan14Raw = System.BitConverter.ToUInt16(buffer, offset + 30);
            this.chan15Raw = System.BitConverter.ToUInt16(buffer, offset + 32);
            this.chan16Raw = System.BitConverter.ToUInt16(buffer, offset + 34);
            this.chan17Raw = System.BitConverter.ToUInt16(buffer, offset + 36);
            this.chan18Raw = System.BitConverter.ToUInt16(buffer, offset + 38);
            // The two single-byte fields need no conversion and are copied directly.
            this.chancount = buffer[offset + 40];
            this.rssi = buffer[offset + 41];
        }

        /// <summary>
        /// Writes into the caller's array at index and does no bounds checking of its own. The
        /// array must have index + 42 bytes available. The returned 42 lets the caller advance its
        /// position.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // GetBytes returns a new small array for each field, which CopyTo places at the target
            // offset. Each offset must match the one Deserialize reads.
            System.BitConverter.GetBytes(this.timeBootMs).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.chan1Raw).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.chan2Raw).CopyTo(buffer, index + 6);
            System.BitConverter.GetBytes(this.chan3Raw).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.chan4Raw).CopyTo(buffer, index + 10);
            System.BitConverter.GetBytes(this.chan5Raw).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.chan6Raw).CopyTo(buffer, index + 14);
            System.BitConverter.GetBytes(this.chan7Raw).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this.chan8Raw).CopyTo(buffer, index + 18);
            System.BitConverter.GetBytes(this.chan9Raw).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this.chan10Raw).CopyTo(buffer, index + 22);
            System.BitConverter.GetBytes(this.chan11Raw).CopyTo(buffer, index + 24);
            System.BitConverter.GetBytes(this.chan12Raw).CopyTo(buffer, index + 26);
            System.BitConverter.GetBytes(this.chan13Raw).CopyTo(buffer, index + 28);
            System.BitConverter.GetBytes(this.chan14Raw).CopyTo(buffer, index + 30);
            System.BitConverter.GetBytes(this.chan15Raw).CopyTo(buffer, index + 32);
            System.BitConverter.GetBytes(this.chan16Raw).CopyTo(buffer, index + 34);
            System.BitConverter.GetBytes(this.chan17Raw).CopyTo(buffer, index + 36);
            System.BitConverter.GetBytes(this.chan18Raw).CopyTo(buffer, index + 38);
            buffer[index + 40] = this.chancount;
            buffer[index + 41] = this.rssi;
            // Same value as GetMaxByteSize; change both together if the layout changes.
            return 42;
        }

        /// <summary>
        /// The value is stored and serialized exactly as given, with no conversion.
        /// </summary>
        public uint TimeBootMs
        {
            get
            {
                return this.timeBootMs;
            }

            set
            {
                this.timeBootMs = value;
            }
        }

        /// <summary>
        /// Each ChanNRaw property reads or writes its backing field directly. No range check is
        /// applied, so any value from 0 to 65535 is accepted.
        /// </summary>
        public ushort Chan1Raw
        {
            get
            {
                return this.chan1Raw;
            }

            set
            {
                this.chan1Raw = value;
            }
        }

        public ushort Chan2Raw
        {
            get
            {
                return this.chan2Raw;
            }

            set
            {
                this.chan2Raw = value;
            }
        }

        public ushort Chan3Raw
        {
            get
            {
                return this.chan3Raw;
            }

            set
            {
                this.chan3Raw = value;
            }
        }

        public ushort Chan4Raw
        {
            get
            {
                return this.chan4Raw;
            }

            set
            {
                this.chan4Raw = value;
            }
        }

        public ushort Chan5Raw
        {
            get
            {
                return this.chan5Raw;
            }

            set
            {
                this.chan5Raw = value;
            }
        }

        public ushort Chan6Raw
        {
            get
            {
                return this.chan6Raw;
            }

            set
            {
                this.chan6Raw = value;
            }
        }

        public ushort Chan7Raw
        {
            get
            {
                return this.chan7Raw;
            }

            set
            {
                this.chan7Raw = value;
            }
        }

        public ushort Chan8Raw
        {
            get
            {
                return this.chan8Raw;
            }

            set
            {
                this.chan8Raw = value;
            }
        }

        public ushort Chan9Raw
        {
            get
            {
                return this.chan9Raw;
            }

            set
            {
                this.chan9Raw = value;
            }
        }

        public ushort Chan10Raw
        {
            get
            {
                return this.chan10Raw;
            }

            set
            {
                this.chan10Raw = value;
            }
        }

        public ushort Chan11Raw
        {
            get
            {
                return this.chan11Raw;
            }

            set
            {
                this.chan11Raw = value;
            }
        }

        public ushort Chan12Raw
        {
            get
            {
                return this.chan12Raw;
            }

            set
            {
                this.chan12Raw = value;
            }
        }

        public ushort Chan13Raw
        {
            get
            {
                return this.chan13Raw;
            }

            set
            {
                this.chan13Raw = value;
            }
        }

        public ushort Chan14Raw
        {
            get
            {
                return this.chan14Raw;
            }

            set
            {
                this.chan14Raw = value;
            }
        }

        public ushort Chan15Raw
        {
            get
            {
                return this.chan15Raw;
            }

            set
            {
                this.chan15Raw = value;
            }
        }

        public ushort Chan16Raw
        {
            get
            {
                return this.chan16Raw;
            }

            set
            {
                this.chan16Raw = value;
            }
        }

        public ushort Chan17Raw
        {
            get
            {
                return this.chan17Raw;
            }

            set
            {
                this.chan17Raw = value;
            }
        }

        /// <summary>
        /// Highest-numbered channel, written last among the channels at offset 38.
        /// </summary>
        public ushort Chan18Raw
        {
            get
            {
                return this.chan18Raw;
            }

            set
            {
                this.chan18Raw = value;
            }
        }

        /// <summary>
        /// Any value from 0 to 255 is accepted, even though the record has only eighteen channel
        /// fields.
        /// </summary>
        public byte Chancount
        {
            get
            {
                return this.chancount;
            }

            set
            {
                this.chancount = value;
            }
        }

        /// <summary>
        /// Stored and serialized as the record's last byte, without scaling.
        /// </summary>
        public byte Rssi
        {
            get
            {
                return this.rssi;
            }

            set
            {
                this.rssi = value;
            }
        }

        /// <summary>
        /// Leaves every field at zero, so serializing a fresh instance writes 42 zero bytes.
        /// </summary>
        public RcChannelsPayload()
        {
        }
    }
}
