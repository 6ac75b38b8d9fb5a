using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// Class representing RcChannelsScaled.
    ///  
    /// The scaled values of the RC channels, sent by or destined to a ground control station.
    /// Generated from MESSAGE RC_CHANNELS_SCALED 34.
    /// </summary>
    public class RcChannelsScaledPayload : IPayload
    {
        /// <summary>
        /// 22 bytes on the wire: 4 for the timestamp, 8 channels at 2 bytes each (16), then one
        /// byte each for port and rssi (4 + 16 + 1 + 1 = 22). Serialize and Deserialize both assume
        /// this exact count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize() => // 22
            (byte)22;

        /// <summary>
        /// Fields are listed in wire order. Serialize writes them in this order and Deserialize
        /// reads them at the matching offsets, so reordering one side breaks the other.
        /// </summary>
        private uint timeBootMs;
        private short chan1Scaled;
        private short chan2Scaled;
        private short chan3Scaled;
        private short chan4Scaled;
        private short chan5Scaled;
        private short chan6Scaled;
        private short chan7Scaled;
        private short chan8Scaled;
        private byte port;
        private byte rssi;

        /// <summary>
        /// Deserialize a payload from a byte buffer.
        /// </summary>
        /// <param name="buffer">Buffer to deserialize from.</param>
        /// <param name="offset">Where to start deserializing from the buffer.</param>
        /// <param name="payloadSize">Size of the packet to deserialize.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer, offset, sizeof(uint));
            }

            // Fixed offsets: timestamp at 0, channel n at 4 + 2 * (n - 1) (channel 8 at 18), port
            // at 20, rssi at 21. The buffer must hold 22 bytes from offset, or BitConverter or the
            // indexer throws.
            TimeBootMs = ((BitConverter.ToUInt32(buffer, offset)));
            // Channels are signed, so the bytes 0xFF 0xFF read as -1, not 65535.
            Chan1Scaled = ((BitConverter.ToInt16(buffer, offset + 4)));
            Chan2Scaled = ((BitConverter.ToInt16(buffer, offset + 6)));
            Chan3Scaled = ((BitConverter.ToInt16(buffer, offset + 8)));
            Chan4Scaled = ((BitConverter.ToInt16(buffer, offset + 10)));
            Chan5Scaled = ((BitConverter.ToInt16(buffer, offset + 12)));
            Chan6Scaled = ((BitConverter.ToInt16(buffer, offset + 14)));
            Chan7Scaled = ((BitConverter.ToInt16(buffer, offset + 16)));
            Chan8Scaled = ((BitConverter.ToInt16(buffer, offset + 18)));
            Port = buffer[offset + 20];
            Rssi = buffer[offset + 21];
        }

        /// <summary>
        /// Serialize a payload into a byte buffer.
        /// </summary>
        /// <param name="buffer">Buffer to serialize into.</param>
        /// <param name="index">Where to start serializing into the buffer.</param>
        /// <returns>Size of the serialized packet.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            // The start is kept so the return value is the number of bytes written, 22 for this
            // message.
            int currentIndex = index;

#pragma warning disable CS0162
            // BitConverter.GetBytes follows host byte order, while the layout Deserialize reads is
            // little-endian, so a big-endian host throws instead of writing swapped fields.
            if (!BitConverter.IsLittleEndian)
            {
                throw new NotSupportedException();
            }
#pragma warning restore CS0162

            // The buffer must have room for 22 bytes from index. A copy or byte write past its end
            // throws, and any fields before that point are already written.
            Buffer.BlockCopy(BitConverter.GetBytes(TimeBootMs), 0, buffer, currentIndex, sizeof(uint));
            currentIndex += sizeof(uint);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan1Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan2Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan3Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan4Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan5Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan6Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan7Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan8Scaled), 0, buffer, currentIndex, sizeof(short));
            currentIndex += sizeof(short);

            // Single bytes need no byte-order handling.
            buffer[currentIndex++] = (byte)(Port);
            buffer[currentIndex++] = (byte)(Rssi);

            // Always 22, matching GetMaxByteSize.
            return currentIndex - index;
        }

        /// <summary>
        /// Timestamp (milliseconds since system boot)
        /// </summary>
        public uint TimeBootMs
        {
            // A uint holds at most 4,294,967,295 ms, about 49.7 days of uptime.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return timeBootMs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { timeBootMs = value; }
        }

        /// <summary>
        /// RC channel 1 value scaled.
        /// </summary>
        public short Chan1Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan1Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan1Scaled = value; }
        }

        /// <summary>
        /// RC channel 2 value scaled.
        /// </summary>
        public short Chan2Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan2Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan2Scaled = value; }
        }

        /// <summary>
        /// RC channel 3 value scaled.
        /// </summary>
        public short Chan3Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan3Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan3Scaled = value; }
        }

        /// <summary>
        /// RC channel 4 value scaled.
        /// </summary>
        public short Chan4Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan4Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan4Scaled = value; }
        }

        /// <summary>
        /// RC channel 5 value scaled.
        /// </summary>
        public short Chan5Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan5Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan5Scaled = value; }
        }

        /// <summary>
        /// RC channel 6 value scaled.
        /// </summary>
        public short Chan6Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan6Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan6Scaled = value; }
        }

        /// <summary>
        /// RC channel 7 value scaled.
        /// </summary>
        public short Chan7Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan7Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan7Scaled = value; }
        }

        /// <summary>
        /// RC channel 8 value scaled.
        /// </summary>
        public short Chan8Scaled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan8Scaled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan8Scaled = value; }
        }

        /// <summary>
        /// Servo output port (set of 8 outputs = 1 port).
        /// </summary>
        public byte Port
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return port; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { port = value; }
        }

        /// <summary>
        /// Receive signal strength indicator in device-dependent units/scale. Values: [0-254],
        /// 255: invalid/unknown.
        /// </summary>
        public byte Rssi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rssi; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { rssi = value; }
        }
    }
}
