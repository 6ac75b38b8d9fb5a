/*
 * Converts a 35-byte GPS RTK record between a byte buffer and typed fields, and exposes each field
 * as a read/write property. Deserialize reads each value at a fixed offset from the given start.
 * Serialize writes the values back in the same order and at the same sizes, so the two methods
 * agree on the layout. Multi-byte values go through BitConverter, so byte order on both sides
 * follows the machine's endianness.
 */
using Mav2CommonEnum;
using System;
using System.Text;

namespace CameraControl
{

    public class GpsRtkPayload : IPayload
    {
        private uint timeLastBaselineMs;
        private uint tow;
        private int baselineAMm;
        private int baselineBMm;
        private int baselineCMm;
        private uint accuracy;
        private int iarNumHypotheses;
        private ushort wn;
        private byte rtkReceiverId;
        private byte rtkHealth;
        private byte rtkRate;
        private byte nsats;
        private RtkBaselineCoordinateSystem baselineCoordsType;
        /// <summary>
        /// This is the fixed record length: seven 4-byte values make 28 bytes, one 2-byte value
        /// brings it to 30, and five single bytes bring it to 35. Serialize returns this same
        /// number as the count of bytes it wrote.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 35;
        }

        /// <summary>
        /// Reads all 35 bytes from offset onward and does not consult payloadSize, so the buffer
        /// must hold at least offset + 35 bytes or a read throws. For example, with offset 10, wn
        /// comes from bytes 38 and 39 and the coordinate type comes from byte 44.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.timeLastBaselineMs = System.BitConverter.ToUInt32(buffer, offset + 0);
            this.tow = System.BitConverter.ToUInt32(buffer, offset + 4);
            this.baselineAMm = System.BitConverter.ToInt32(buffer, offset + 8);
            this.baselineBMm = System.BitConverter.ToInt32(buffer, offset + 12);
            this.baselineCMm = System.BitConverter.ToInt32(buffer, offset + 16);
            this.accuracy = System.BitConverter.ToUInt32(buffer, offset + 20);
            this.iarNumHypotheses = System.BitConverter.ToInt32(buffer, offset + 24);
            this.wn = System.BitConverter.ToUInt16(buffer, offset + 28);
            this.rtkReceiverId = buffer[offset + 30];
            this.rtkHealth = buffer[offset + 31];
            this.rtkRate = buffer[offset + 32];
            this.nsats = buffer[offset + 33];
            // The byte is cast straight to the enum with no range check, so a value that matches
            // no named member is kept as that bare number.
            this.baselineCoordsType = (RtkBaselineCoordinateSystem)buffer[offset + 34];
        }

        /// <summary>
        /// Writes the same 35 bytes that Deserialize reads and returns 35. The buffer must
        /// have that much room from index.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // Index advances in step with Deserialize's offsets. The seven 4-byte writes move it
            // 28, the ushort moves it to 30, and the five single bytes fill relative positions 30
            // through 34.
            BitConverter.GetBytes(this.timeLastBaselineMs).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.tow).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.baselineAMm).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.baselineBMm).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.baselineCMm).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.accuracy).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.iarNumHypotheses).CopyTo(buffer, index);
            index += 4;
            BitConverter.GetBytes(this.wn).CopyTo(buffer, index);
            index += 2;
            buffer[index++] = this.rtkReceiverId;
            buffer[index++] = this.rtkHealth;
            buffer[index++] = this.rtkRate;
            buffer[index++] = this.nsats;
            buffer[index++] = (byte)this.baselineCoordsType;

            return GetMaxByteSize();
        }

        public uint TimeLastBaselineMs { get => this.timeLastBaselineMs; set => this.timeLastBaselineMs = value; }
        public uint Tow { get => this.tow; set => this.tow = value; }
        public int BaselineAMm { get => this.baselineAMm; set => this.baselineAMm = value; }
        public int BaselineBMm { get => this.baselineBMm; set => this.baselineBMm = value; }
        public int BaselineCMm { get => this.baselineCMm; set => this.baselineCMm = value; }
        public uint Accuracy { get => this.accuracy; set => this.accuracy = value; }
        public int IarNumHypotheses { get => this.iarNumHypotheses; set => this.iarNumHypotheses = value; }
        public ushort Wn { get => this.wn; set => this.wn = value; }
        public byte RtkReceiverId { get => this.rtkReceiverId; set => this.rtkReceiverId = value; }
        public byte RtkHealth { get => this.rtkHealth; set => this.rtkHealth = value; }
        public byte RtkRate { get => this.rtkRate; set => this.rtkRate = value; }
        public byte Nsats { get => this.nsats; set => this.nsats = value; }
        public RtkBaselineCoordinateSystem BaselineCoordsType { get => this.baselineCoordsType; set => this.baselineCoordsType = value; }
    }
}
