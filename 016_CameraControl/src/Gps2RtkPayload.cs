using System;
using System.Runtime.CompilerServices;


namespace CameraControl
{
    /// <summary>
    /// Payload of a <see cref="Gps2RtkPacket"/>.
    /// </summary>
    public class Gps2RtkPayload : IPayload
    {
        /// <summary>
        /// Fields are kept widest first, as on the wire: seven 4-byte values at offsets 0-27, the
        /// 2-byte week number at 28, then five single bytes at 30-34, for 35 bytes in all. The
        /// offsets in Deserialize and Serialize set the layout, not this field order.
        /// </summary>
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
        private Mav2CommonEnum.RtkBaselineCoordinateSystem baselineCoordsType;

        /// <summary>
        /// Get the max size of the serialized payload in bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize() => 35;

        /// <summary>
        /// Fills a zeroed scratch array of the full 35 bytes first, so a shorter payload leaves its
        /// missing tail fields at zero instead of reading past the message. Example: payloadSize 30
        /// fills everything up to and including wn, and leaves rtkReceiverId through
        /// baselineCoordsType at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var data = new byte[this.GetMaxByteSize()];
            // The copy length is clamped to 0..35. A negative size copies nothing, and bytes past
            // 35 are ignored. Array.Copy still throws if the buffer holds fewer than that many
            // bytes after offset.
            Array.Copy(buffer, offset, data, 0, Math.Max(0, Math.Min(payloadSize, data.Length)));
            // BitConverter reads in host byte order. Each offset here must match the one Serialize
            // writes to.
            this.timeLastBaselineMs = BitConverter.ToUInt32(data, 0);
            this.tow = BitConverter.ToUInt32(data, 4);
            this.baselineAMm = BitConverter.ToInt32(data, 8);
            this.baselineBMm = BitConverter.ToInt32(data, 12);
            this.baselineCMm = BitConverter.ToInt32(data, 16);
            this.accuracy = BitConverter.ToUInt32(data, 20);
            this.iarNumHypotheses = BitConverter.ToInt32(data, 24);
            this.wn = BitConverter.ToUInt16(data, 28);
            this.rtkReceiverId = data[30];
            this.rtkHealth = data[31];
            this.rtkRate = data[32];
            this.nsats = data[33];
            // Any byte value is taken as is, including values with no named member.
            this.baselineCoordsType = (Mav2CommonEnum.RtkBaselineCoordinateSystem)data[34];
        }

        /// <summary>
        /// Serialize into the provided buffer, beginning at the given
        /// index.
        /// </summary>
        /// <param name="buffer">Buffer to write into.</param>
        /// <param name="index">Beginning index.</param>
        /// <returns>Number of bytes written.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            int size = this.GetMaxByteSize();
            // The range check runs before any write, so a short buffer throws without leaving a
            // partly written payload. All 35 bytes are always written, trailing zero fields
            // included.
            if (index < 0 || index + size > buffer.Length)
            {
                throw new ArgumentException("Buffer is too small for the payload.", nameof(buffer));
            }

            // Each value goes to the same offset Deserialize reads it from. Moving one field on
            // only one side shifts every field after it.
            Write(BitConverter.GetBytes(this.timeLastBaselineMs), buffer, index);
            Write(BitConverter.GetBytes(this.tow), buffer, index + 4);
            Write(BitConverter.GetBytes(this.baselineAMm), buffer, index + 8);
            Write(BitConverter.GetBytes(this.baselineBMm), buffer, index + 12);
            Write(BitConverter.GetBytes(this.baselineCMm), buffer, index + 16);
            Write(BitConverter.GetBytes(this.accuracy), buffer, index + 20);
            Write(BitConverter.GetBytes(this.iarNumHypotheses), buffer, index + 24);
            Write(BitConverter.GetBytes(this.wn), buffer, index + 28);
            buffer[index + 30] = this.rtkReceiverId;
            buffer[index + 31] = this.rtkHealth;
            buffer[index + 32] = this.rtkRate;
            buffer[index + 33] = this.nsats;
            // Stored as a single byte, read back from data[34] in Deserialize.
            buffer[index + 34] = (byte)this.baselineCoordsType;
            return size;
        }

        /// <summary>
        /// Copies the whole GetBytes result, so the span written is the field's own size: 4 bytes
        /// for uint and int, 2 for ushort.
        /// </summary>
        private static void Write(byte[] bytes, byte[] buffer, int index) => Buffer.BlockCopy(bytes, 0, buffer, index, bytes.Length);

        /// <summary>
        /// The time since last baseline in ms.
        /// </summary>
        public uint TimeLastBaselineMs 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.timeLastBaselineMs; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.timeLastBaselineMs = value; 
        }
        
        /// <summary>
        /// GPS Time of Week of last baseline.
        /// </summary>
        public uint Tow 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.tow; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.tow = value; 
        }
        
        /// <summary>
        /// Current baseline in ECEF x or NED north coordinate.
        /// </summary>
        public int BaselineAMm 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.baselineAMm; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.baselineAMm = value; 
        }
        
        /// <summary>
        /// Current baseline in ECEF y or NED east coordinate.
        /// </summary>
        public int BaselineBMm 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.baselineBMm; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.baselineBMm = value; 
        }
        
        /// <summary>
        /// Current baseline in ECEF z or NED down coordinate.
        /// </summary>
        public int BaselineCMm 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.baselineCMm; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.baselineCMm = value; 
        }
        
        /// <summary>
        /// Current estimate of baseline accuracy.
        /// </summary>
        public uint Accuracy 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.accuracy; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.accuracy = value; 
        }
        
        /// <summary>
        /// Current number of integer hypotheses tested.
        /// </summary>
        public int IarNumHypotheses 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.iarNumHypotheses; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.iarNumHypotheses = value; 
        }
        
        /// <summary>
        /// GPS Week Number of last baseline.
        /// </summary>
        public ushort Wn 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.wn; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.wn = value; 
        }
        
        /// <summary>
        /// Identification of connected RTK receiver.
        /// </summary>
        public byte RtkReceiverId 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.rtkReceiverId; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.rtkReceiverId = value; 
        }
        
        /// <summary>
        /// GPS-specific health report for RTK data.
        /// </summary>
        public byte RtkHealth 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.rtkHealth; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.rtkHealth = value; 
        }
        
        /// <summary>
        /// Current data rate.
        /// </summary>
        public byte RtkRate 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.rtkRate; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.rtkRate = value; 
        }
        
        /// <summary>
        /// Current number of sats used for RTK calculation.
        /// </summary>
        public byte Nsats 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.nsats; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.nsats = value; 
        }
        
        /// <summary>
        /// Coordinate system of baseline.
        /// </summary>
        public Mav2CommonEnum.RtkBaselineCoordinateSystem BaselineCoordsType 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.baselineCoordsType; 
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.baselineCoordsType = value; 
        }
    }
}
