/*
 * Defines fixed-layout binary payloads for terrain request, data, check and report messages, plus
 * packet wrappers that pair three of them with a message id, a name and a per-message byte from
 * GetCrcEtra. Every payload implements IPayload the same way: GetMaxByteSize gives its length,
 * Serialize writes each field at a fixed offset into a caller-supplied buffer and returns that
 * length, and Deserialize reads the same offsets back. Multi-byte fields go through BitConverter,
 * so both sides use the machine's byte order. Each packet keeps its own payload reference, which
 * is null until assigned.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    #region TerrainRequestPayload


    /// <summary>
    /// Payload laid out as Mask at 0 (8 bytes), Lat at 8, Lon at 12 (4 bytes each) and GridSpacing
    /// at 16 (2 bytes).
    /// </summary>
    public class TerrainRequestPayload : IPayload
    {
        private ulong mask;
        public ulong Mask
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.mask; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.mask = value; }
        }

        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lat; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lat = value; }
        }

        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lon; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lon = value; }
        }

        private ushort gridSpacing;
        public ushort GridSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.gridSpacing; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.gridSpacing = value; }
        }

        /// <summary>
        /// The length is the sum of the field sizes: 8 + 4 + 4 + 2 = 18.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 18;
        }

        /// <summary>
        /// Offsets are fixed and payloadSize is not consulted, so buffer must hold 18 bytes from
        /// offset or BitConverter throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.mask = System.BitConverter.ToUInt64(buffer, offset);
            this.lat = System.BitConverter.ToInt32(buffer, offset + 8);
            this.lon = System.BitConverter.ToInt32(buffer, offset + 12);
            this.gridSpacing = System.BitConverter.ToUInt16(buffer, offset + 16);
        }

        /// <summary>
        /// The caller must supply a buffer with at least 18 bytes free from index; the return value
        /// lets it advance its write position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.mask).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.lat).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.lon).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.gridSpacing).CopyTo(buffer, index + 16);
            return 18;
        }
    }

    #endregion


    #region TerrainDataPacket and Payload

    /// <summary>
    /// Payload laid out as Lat at 0, Lon at 4, GridSpacing at 8, sixteen 2-byte Data items from 10
    /// to 41, and Gridbit at 42.
    /// </summary>
    public class TerrainDataPayload : IPayload
    {
        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lat; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lat = value; }
        }
        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lon; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lon = value; }
        }
        private ushort gridSpacing;
        public ushort GridSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.gridSpacing; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.gridSpacing = value; }
        }
        /// <summary>
        /// Read as exactly GetDataMaxItemsCount items; on write it may be null or any length, see
        /// Serialize.
        /// </summary>
        private short[] data;
        public short[] Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.data; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.data = value; }
        }
        /// <summary>
        /// Fixes the number of Data items on the wire, and with it the offset of Gridbit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetDataMaxItemsCount()
        {
            return 16;
        }
        private byte gridbit;
        public byte Gridbit
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.gridbit; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.gridbit = value; }
        }

        /// <summary>
        /// 4 + 4 + 2 + 16 * 2 + 1 = 43 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 43;
        }

        /// <summary>
        /// Like the other payloads, every read is at a fixed offset, so buffer must hold 43 bytes
        /// from offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.lat = System.BitConverter.ToInt32(buffer, offset);
            this.lon = System.BitConverter.ToInt32(buffer, offset + 4);
            this.gridSpacing = System.BitConverter.ToUInt16(buffer, offset + 8);
            // A new array replaces any previous Data, so a reference held by the caller is not
            // updated.
            this.data = new short[GetDataMaxItemsCount()];
            for (var i = 0; i < this.data.Length; i++)
            {
                // Item i sits at offset + 10 + 2 * i; for the last item, i = 15, that is offset +
                // 40 and offset + 41.
                this.data[i] = System.BitConverter.ToInt16(buffer, offset + 10 + 2 * i);
            }
            // Gridbit follows the last Data item as a single raw byte, with no byte-order
            // conversion.
            this.gridbit = buffer[offset + 42];
        }

        /// <summary>
        /// Always writes the full 43 bytes, whatever the length of Data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.lat).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.lon).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.gridSpacing).CopyTo(buffer, index + 8);
            // The loop runs over the fixed item count, not over Data.Length, so the layout never
            // shifts.
            for (var i = 0; i < GetDataMaxItemsCount(); i++)
            {
                // Missing items are written as zero: null Data gives sixteen zeros, a 10-item
                // array gives zeros in slots 10 to 15, and items beyond 16 are dropped.
                System.BitConverter.GetBytes(this.data != null && i < this.data.Length ? this.data[i] : (short)0).CopyTo(buffer, index + 10 + 2 * i);
            }
            buffer[index + 42] = this.gridbit;
            return 43;
        }
    }

    /// <summary>
    /// Wraps TerrainDataPayload under message id 134 and the name TERRAIN_DATA.
    /// </summary>
    public class TerrainDataPacket : PacketV2<TerrainDataPayload>
    {
        public const int PacketMessageId = 134;

        /// <summary>
        /// Backing store for Payload; it holds whatever instance is assigned and is never created
        /// here.
        /// </summary>
        private TerrainDataPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return PacketMessageId; }
        }

        /// <summary>
        /// A constant per message type, here 229, exposed to the PacketV2 base through this
        /// override.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 229;
        }

        public override TerrainDataPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.payload; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.payload = value; }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return "TERRAIN_DATA"; }
        }
    }

    #endregion


    #region TerrainCheckPacket and Payload

    /// <summary>
    /// Payload of two 4-byte fields, Lat at 0 and Lon at 4, for 8 bytes in total.
    /// </summary>
    public class TerrainCheckPayload : IPayload
    {
        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lat; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lat = value; }
        }

        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.lon; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.lon = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 8;
        }

        /// <summary>
        /// Needs 8 readable bytes from offset; payloadSize is not consulted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.lat = System.BitConverter.ToInt32(buffer, offset);
            this.lon = System.BitConverter.ToInt32(buffer, offset + 4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.lat).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.lon).CopyTo(buffer, index + 4);
            return 8;
        }
    }

    /// <summary>
    /// Wraps TerrainCheckPayload under message id 135 and the name TERRAIN_CHECK, with 203 from
    /// GetCrcEtra.
    /// </summary>
    public class TerrainCheckPacket : PacketV2<TerrainCheckPayload>
    {
        public const int PacketMessageId = 135;

        private TerrainCheckPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return PacketMessageId; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 203;
        }

        public override TerrainCheckPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.payload; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.payload = value; }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return "TERRAIN_CHECK"; }
        }
    }

    #endregion


    #region TerrainReportPacket and Payload
    /// <summary>
    /// Unlike the other payloads this one uses auto-properties, but the wire layout is built the
    /// same way: Lat at 0, Lon at 4, TerrainHeight at 8, CurrentHeight at 12, Spacing at 16,
    /// Pending at 18 and Loaded at 20.
    /// </summary>
    public class TerrainReportPayload : IPayload
    {
        public int Lat { get; set; }
        public int Lon { get; set; }
        public float TerrainHeight { get; set; }
        public float CurrentHeight { get; set; }
        public ushort Spacing { get; set; }
        public ushort Pending { get; set; }
        public ushort Loaded { get; set; }

        /// <summary>
        /// Two ints and two floats of 4 bytes plus three 2-byte ushorts: 16 + 6 = 22.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return 22;
        }

        /// <summary>
        /// The floats are read as 4-byte singles at offsets 8 and 12, so the buffer must hold 22
        /// bytes from offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.Lat = System.BitConverter.ToInt32(buffer, offset);
            this.Lon = System.BitConverter.ToInt32(buffer, offset + 4);
            this.TerrainHeight = System.BitConverter.ToSingle(buffer, offset + 8);
            this.CurrentHeight = System.BitConverter.ToSingle(buffer, offset + 12);
            this.Spacing = System.BitConverter.ToUInt16(buffer, offset + 16);
            this.Pending = System.BitConverter.ToUInt16(buffer, offset + 18);
            this.Loaded = System.BitConverter.ToUInt16(buffer, offset + 20);
        }

        /// <summary>
        /// Writes in the same order and at the same offsets that Deserialize reads, so a round trip
        /// on one machine restores every property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            System.BitConverter.GetBytes(this.Lat).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.Lon).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.TerrainHeight).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.CurrentHeight).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.Spacing).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this.Pending).CopyTo(buffer, index + 18);
            System.BitConverter.GetBytes(this.Loaded).CopyTo(buffer, index + 20);
            return 22;
        }
    }

    /// <summary>
    /// Wraps TerrainReportPayload under message id 136 and the name TERRAIN_REPORT.
    /// </summary>
    public class TerrainReportPacket : PacketV2<TerrainReportPayload>
    {
        public const int PacketMessageId = 136;

        private TerrainReportPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return PacketMessageId; }
        }

        /// <summary>
        /// The per-message byte for this packet is 1; like the other two overrides it is a fixed
        /// value rather than one derived from the payload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 1;
        }

        public override TerrainReportPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.payload; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { this.payload = value; }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return "TERRAIN_REPORT"; }
        }
    }
    #endregion

}
