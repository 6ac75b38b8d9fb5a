using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// Class representing RcChannelsRaw.
    ///  
    /// The PPM values of the RC channels received. 1000 is left or bottom. See details
    /// at https://ardupilot.org/copter/docs/common-rc-setup.html. A value of UInt16.MaxValue
    /// implies the channel is unused.
    /// Generated from MESSAGE RC_CHANNELS_RAW 35.
    /// </summary>
    public class RcChannelsRawPayload : IPayload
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
        private ushort chan1Raw;
        private ushort chan2Raw;
        private ushort chan3Raw;
        private ushort chan4Raw;
        private ushort chan5Raw;
        private ushort chan6Raw;
        private ushort chan7Raw;
        private ushort chan8Raw;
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
            // Channels are unsigned, so the bytes 0xFF 0xFF read as 65535 (UInt16.MaxValue), the
            // unused-channel marker.
            Chan1Raw = ((BitConverter.ToUInt16(buffer, offset + 4)));
            Chan2Raw = ((BitConverter.ToUInt16(buffer, offset + 6)));
            Chan3Raw = ((BitConverter.ToUInt16(buffer, offset + 8)));
            Chan4Raw = ((BitConverter.ToUInt16(buffer, offset + 10)));
            Chan5Raw = ((BitConverter.ToUInt16(buffer, offset + 12)));
            Chan6Raw = ((BitConverter.ToUInt16(buffer, offset + 14)));
            Chan7Raw = ((BitConverter.ToUInt16(buffer, offset + 16)));
            Chan8Raw = ((BitConverter.ToUInt16(buffer, offset + 18)));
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

            // Low byte first: a channel value of 1000 (0x03E8) goes out as 0xE8 then 0x03.
            Buffer.BlockCopy(BitConverter.GetBytes(Chan1Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan2Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan3Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan4Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan5Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan6Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan7Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

            Buffer.BlockCopy(BitConverter.GetBytes(Chan8Raw), 0, buffer, currentIndex, sizeof(ushort));
            currentIndex += sizeof(ushort);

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
        /// RC channel 1 value.
        /// </summary>
        public ushort Chan1Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan1Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan1Raw = value; }
        }

        /// <summary>
        /// RC channel 2 value.
        /// </summary>
        public ushort Chan2Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan2Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan2Raw = value; }
        }

        /// <summary>
        /// RC channel 3 value.
        /// </summary>
        public ushort Chan3Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan3Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan3Raw = value; }
        }

        /// <summary>
        /// RC channel 4 value.
        /// </summary>
        public ushort Chan4Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan4Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan4Raw = value; }
        }

        /// <summary>
        /// RC channel 5 value.
        /// </summary>
        public ushort Chan5Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan5Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan5Raw = value; }
        }

        /// <summary>
        /// RC channel 6 value.
        /// </summary>
        public ushort Chan6Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan6Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan6Raw = value; }
        }

        /// <summary>
        /// RC channel 7 value.
        /// </summary>
        public ushort Chan7Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan7Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan7Raw = value; }
        }

        /// <summary>
        /// RC channel 8 value.
        /// </summary>
        public ushort Chan8Raw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return chan8Raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { chan8Raw = value; }
        }

        /// <summary>
        /// Servo output port (set of 8 outputs = 1 port). Most MAVs will just use one, but
        /// this allows for more than 8 servos.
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
