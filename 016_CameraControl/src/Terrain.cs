using System.Runtime.CompilerServices;

namespace CameraControl
{
    #region TerrainRequestPayload


    public class TerrainRequestPayload : IPayload
    {
        private ulong mask;
        public ulong Mask
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        private ushort gridSpacing;
        public ushort GridSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            return default;
        }
    }

    #endregion


    #region TerrainDataPacket and Payload

    public class TerrainDataPayload : IPayload
    {
        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }
        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }
        private ushort gridSpacing;
        public ushort GridSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }
        private short[] data;
        public short[] Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetDataMaxItemsCount()
        {
            return default;
        }
        private byte gridbit;
        public byte Gridbit
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            return default;
        }
    }

    /// <summary>
    /// Packet type for a TerrainDataPayload. PacketMessageId is a compile-time constant, so it can
    /// serve as a case label when incoming packets are dispatched by message id.
    /// </summary>
    public class TerrainDataPacket : PacketV2<TerrainDataPayload>
    {
        /// <summary>
        /// The terrain packets in this file use 134, 135 and 136, so a new packet type added here
        /// needs an id that none of them already uses.
        /// </summary>
        public const int PacketMessageId = 134;

        private TerrainDataPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return default;
        }

        public override TerrainDataPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }
    }

    #endregion


    #region TerrainCheckPacket and Payload

    public class TerrainCheckPayload : IPayload
    {
        private int lat;
        public int Lat
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        private int lon;
        public int Lon
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            return default;
        }
    }

    /// <summary>
    /// Packet type for a TerrainCheckPayload. PacketMessageId is a compile-time constant, so it can
    /// serve as a case label when incoming packets are dispatched by message id.
    /// </summary>
    public class TerrainCheckPacket : PacketV2<TerrainCheckPayload>
    {
        public const int PacketMessageId = 135;

        private TerrainCheckPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return default;
        }

        public override TerrainCheckPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }
    }

    #endregion


    #region TerrainReportPacket and Payload
    public class TerrainReportPayload : IPayload
    {
        public int Lat { get; set; }
        public int Lon { get; set; }
        public float TerrainHeight { get; set; }
        public float CurrentHeight { get; set; }
        public ushort Spacing { get; set; }
        public ushort Pending { get; set; }
        public ushort Loaded { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            return default;
        }
    }

    /// <summary>
    /// Packet type for a TerrainReportPayload. PacketMessageId is a compile-time constant, so it
    /// can serve as a case label when incoming packets are dispatched by message id.
    /// </summary>
    public class TerrainReportPacket : PacketV2<TerrainReportPayload>
    {
        public const int PacketMessageId = 136;

        private TerrainReportPayload payload;

        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return default;
        }

        public override TerrainReportPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { }
        }

        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return default; }
        }
    }
    #endregion

}
