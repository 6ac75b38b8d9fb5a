using MavLink;
using System;
using System.IO;

namespace CameraControl
{
    /// <summary>
    /// Payload for a trajectory given as waypoints, including timestamp [us]. Each waypoint holds position, velocity, acceleration, yaw and yaw rate; unused values are NaN.
    /// </summary>
    public class TrajectoryRepresentationWaypointsPayload : IPayload
    {
        /// <summary>
        /// Message timestamp (us)
        /// </summary>
        private ulong timeUsec;
        /// <summary>
        /// X-coordinate of waypoint, set to NaN if not being used [m]
        /// </summary>
        private float[] posX;
        /// <summary>
        /// Y-coordinate of waypoint, set to NaN if not being used [m]
        /// </summary>
        private readonly float[] posY;
        /// <summary>
        /// Z-coordinate of waypoint, set to NaN if not being used [m]
        /// </summary>
        private readonly float[] posZ;
        /// <summary>
        /// X-velocity of waypoint, set to NaN if not being used [m/s]
        /// </summary>
        private readonly float[] velX;
        /// <summary>
        /// Y-velocity of waypoint, set to NaN if not being used [m/s]
        /// </summary>
        private readonly float[] velY;
        /// <summary>
        /// Z-velocity of waypoint, set to NaN if not being used [m/s]
        /// </summary>
        private readonly float[] velZ;
        /// <summary>
        /// X-acceleration of waypoint, set to NaN if not being used [m/s/s]
        /// </summary>
        private readonly float[] accX;
        /// <summary>
        /// Y-acceleration of waypoint, set to NaN if not being used [m/s/s]
        /// </summary>
        private readonly float[] accY;
        /// <summary>
        /// Z-acceleration of waypoint, set to NaN if not being used [m/s/s]
        /// </summary>
        private readonly float[] accZ;
        /// <summary>
        /// Yaw angle [rad], set to NaN if not being used
        /// </summary>
        private readonly float[] posYaw;
        /// <summary>
        /// Yaw rate [rad/s], set to NaN if not being used
        /// </summary>
        private readonly float[] velYaw;
        /// <summary>
        /// number of valid points (up-to 5 waypoints are possible)
        /// </summary>
        private byte validPoints;
        public byte GetMaxByteSize()
        {
            return 229;
        }
        /// <summary>
        /// Reads up to 229 bytes. The layout is an 8-byte timestamp, then eleven blocks of five
        /// little-endian floats (11*5*4 = 220 bytes), then one count byte at offset 228.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var i = 0;
            var data = new byte[GetMaxByteSize()];
            // Copies at most 229 bytes into a zero-filled buffer, and a negative payloadSize
            // copies nothing. A payload shorter than 229 bytes leaves the tail as zeros. With
            // payloadSize 12, only timeUsec and posX[0] are read, and every later float becomes
            // 0.0f rather than NaN. The source buffer must still hold offset plus the copied
            // length, or Array.Copy throws.
            Array.Copy(buffer, offset, data, 0, Math.Max(0, Math.Min(payloadSize, data.Length)));
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // The read order here is the wire layout and must stay identical to Serialize.
                // posX starts at byte 8, posY at 28, posZ at 48, and each block is 20 bytes wide.
                this.timeUsec = reader.ReadUInt64();
                // Each loop indexes 0..4, so every array needs at least five elements. PosX can be
                // replaced through its setter, so a shorter array there throws
                // IndexOutOfRangeException.
                for(i = 0; i < 5; i += 1)
                    this.posX[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posY[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posZ[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.velX[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.velY[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.velZ[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.accX[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.accY[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.accZ[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posYaw[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.velYaw[i] = reader.ReadSingle();
                // validPoints is read as raw data and is not checked against the five slots.
                this.validPoints = reader.ReadByte();
            }
        }
        /// <summary>
        /// Writes all 229 bytes at index, little-endian, in the same order Deserialize reads. It
        /// always returns 229 and never trims trailing zeros.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // The MemoryStream is fixed to buffer.Length - index and cannot grow. Fewer than 229
            // bytes of room makes a write throw NotSupportedException partway through, after
            // earlier fields are already in the buffer.
            using (var writer = new BinaryWriter(new MemoryStream(buffer, index, buffer.Length - index)))
            {
                writer.Write(this.timeUsec);
                // NaN values are written as-is, so the "unused" marker survives a round trip only
                // when the full payload is sent.
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posX[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posY[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posZ[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.velX[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.velY[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.velZ[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.accX[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.accY[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.accZ[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posYaw[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.velYaw[i]);
                writer.Write(this.validPoints);
            }
            return 229;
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
        public float[] PosX
        {
            get
            {
                return this.posX;
            }
            set
            {
                this.posX = value;
            }
        }
        /// <summary>
        /// Matches the length of every array allocated in the constructor and the loop bound in
        /// Deserialize and Serialize.
        /// </summary>
        public byte GetPosXMaxItemsCount()
        {
            return 5;
        }
        public float[] PosY
        {
            get
            {
                return this.posY;
            }
        }
        public float[] PosZ
        {
            get
            {
                return this.posZ;
            }
        }
        public float[] VelX
        {
            get
            {
                return this.velX;
            }
        }
        public float[] VelY
        {
            get
            {
                return this.velY;
            }
        }
        public float[] VelZ
        {
            get
            {
                return this.velZ;
            }
        }
        public float[] AccX
        {
            get
            {
                return this.accX;
            }
        }
        public float[] AccY
        {
            get
            {
                return this.accY;
            }
        }
        public float[] AccZ
        {
            get
            {
                return this.accZ;
            }
        }
        public float[] PosYaw
        {
            get
            {
                return this.posYaw;
            }
        }
        public float[] VelYaw
        {
            get
            {
                return this.velYaw;
            }
        }
        public byte ValidPoints
        {
            get
            {
                return this.validPoints;
            }
            set
            {
                this.validPoints = value;
            }
        }
        /// <summary>
        /// Allocates all eleven arrays so the other properties, which have no setters, are never
        /// null. The new elements start at 0.0f, not NaN.
        /// </summary>
        public TrajectoryRepresentationWaypointsPayload()
        {
            this.posX = new float[5];
            this.posY = new float[5];
            this.posZ = new float[5];
            this.velX = new float[5];
            this.velY = new float[5];
            this.velZ = new float[5];
            this.accX = new float[5];
            this.accY = new float[5];
            this.accZ = new float[5];
            this.posYaw = new float[5];
            this.velYaw = new float[5];
        }
    }

    /// <summary>
    /// Class TrajectoryRepresentationBezierPacket. 
    /// </summary>
    public class TrajectoryRepresentationBezierPacket : PacketV2<TrajectoryRepresentationBezierPayload>
    {
        /// <summary>
        /// MessageId returns the same number, so both must be changed together.
        /// </summary>
        public const int PacketMessageId = 333;
        public override int MessageId
        {
            get
            {
                return 333;
            }
        }
        /// <summary>
        /// Checksum seed for message 333; any other value changes every checksum computed for it.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 231;
        }
        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        private TrajectoryRepresentationBezierPayload mav_trajectory_representation_bezier;
        public override TrajectoryRepresentationBezierPayload Payload
        {
            get
            {
                return mav_trajectory_representation_bezier;
            }
            set
            {
                this.mav_trajectory_representation_bezier = value;
            }
        }
        public override string Name
        {
            get
            {
                return "TRAJECTORY_REPRESENTATION_BEZIER";
            }
        }
        /// <summary>
        /// Create new packet: TRAJECTORY_REPRESENTATION_BEZIER
        /// </summary>
        public TrajectoryRepresentationBezierPacket()
        {
            // Creates a payload up front so Payload is non-null after construction; only the
            // setter can make it null.
            this.Payload = new TrajectoryRepresentationBezierPayload();
        }
    }

    /// <summary>
    /// Payload for a trajectory given as Bezier control points, including timestamp [us].
    /// </summary>
    public class TrajectoryRepresentationBezierPayload : IPayload
    {
        /// <summary>
        /// Message timestamp (us)
        /// </summary>
        private ulong timeUsec;
        /// <summary>
        /// X-coordinate of waypoint [m]
        /// </summary>
        private float[] posX;
        /// <summary>
        /// Y-coordinate of waypoint, set to NaN if not being used [m]
        /// </summary>
        private readonly float[] posY;
        /// <summary>
        /// Z-coordinate of waypoint, set to NaN if not being used [m]
        /// </summary>
        private readonly float[] posZ;
        /// <summary>
        /// time intervals
        /// </summary>
        private readonly float[] delta;
        /// <summary>
        /// Yaw angle [rad], set to NaN if not being used
        /// </summary>
        private readonly float[] posYaw;
        /// <summary>
        /// number of valid points (up-to 5 waypoints are possible)
        /// </summary>
        private byte validPoints;
        /// <summary>
        /// 8-byte timestamp + five blocks of five floats (5*5*4 = 100) + one count byte = 109.
        /// validPoints sits at offset 108.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 109;
        }
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var i = 0;
            var data = new byte[GetMaxByteSize()];
            // Same truncation rule as the waypoint payload. Missing trailing bytes decode as 0 and
            // never raise an exception.
            Array.Copy(buffer, offset, data, 0, Math.Max(0, Math.Min(payloadSize, data.Length)));
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                // Read order must stay identical to Serialize. posX starts at byte 8, posY at 28,
                // posZ at 48, delta at 68 and posYaw at 88.
                this.timeUsec = reader.ReadUInt64();
                for(i = 0; i < 5; i += 1)
                    this.posX[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posY[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posZ[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.delta[i] = reader.ReadSingle();
                for(i = 0; i < 5; i += 1)
                    this.posYaw[i] = reader.ReadSingle();
                this.validPoints = reader.ReadByte();
            }
        }
        /// <summary>
        /// Always writes and reports 109 bytes. The buffer needs at least 109 bytes from index, or
        /// the fixed-size stream throws.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            using (var writer = new BinaryWriter(new MemoryStream(buffer, index, buffer.Length - index)))
            {
                writer.Write(this.timeUsec);
                // PosX is settable; a replacement array must keep at least five elements or this
                // loop throws.
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posX[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posY[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posZ[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.delta[i]);
                for(int i = 0; i < 5; i += 1)
                    writer.Write(this.posYaw[i]);
                writer.Write(this.validPoints);
            }
            return 109;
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
        public float[] PosX
        {
            get
            {
                return this.posX;
            }
            set
            {
                this.posX = value;
            }
        }
        public byte GetPosXMaxItemsCount()
        {
            return 5;
        }
        public float[] PosY
        {
            get
            {
                return this.posY;
            }
        }
        public float[] PosZ
        {
            get
            {
                return this.posZ;
            }
        }
        public float[] Delta
        {
            get
            {
                return this.delta;
            }
        }
        public float[] PosYaw
        {
            get
            {
                return this.posYaw;
            }
        }
        public byte ValidPoints
        {
            get
            {
                return this.validPoints;
            }
            set
            {
                this.validPoints = value;
            }
        }
        /// <summary>
        /// Only the settable posX can later be swapped. The other four arrays are fixed for the
        /// object's lifetime.
        /// </summary>
        public TrajectoryRepresentationBezierPayload()
        {
            this.posX = new float[5];
            this.posY = new float[5];
            this.posZ = new float[5];
            this.delta = new float[5];
            this.posYaw = new float[5];
        }
    }

    /// <summary>
    /// Class CellularStatusPacket. 
    /// </summary>
    public class CellularStatusPacket : PacketV2<CellularStatusPayload>
    {
        /// <summary>
        /// Kept equal to the MessageId getter below.
        /// </summary>
        public const int PacketMessageId = 334;
        public override int MessageId
        {
            get
            {
                return 334;
            }
        }
        /// <summary>
        /// Checksum seed for message 334.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 72;
        }
        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        private CellularStatusPayload mav_cellular_status;
        public override CellularStatusPayload Payload
        {
            get
            {
                return mav_cellular_status;
            }
            set
            {
                this.mav_cellular_status = value;
            }
        }
        public override string Name
        {
            get
            {
                return "CELLULAR_STATUS";
            }
        }
        /// <summary>
        /// Create new packet: CELLULAR_STATUS
        /// </summary>
        public CellularStatusPacket()
        {
            this.Payload = new CellularStatusPayload();
        }
    }

    /// <summary>
    /// Cellular network status
    /// </summary>
    public class CellularStatusPayload : IPayload
    {
        /// <summary>
        /// Cell ID. If unknown, set to 0
        /// </summary>
        private uint cid;
        /// <summary>
        /// Status for the cellular network
        /// </summary>
        private Mav2CommonEnum.CellularNetworkStatusFlag status;
        /// <summary>
        /// Mobile Country Code. If unknown, set to UINT16_MAX
        /// </summary>
        private ushort mcc;
        /// <summary>
        /// Mobile Network Code. If unknown, set to UINT16_MAX
        /// </summary>
        private ushort mnc;
        /// <summary>
        /// Location Area Code. If unknown, set to 0
        /// </summary>
        private ushort lac;
        /// <summary>
        /// Cellular modem radio type
        /// </summary>
        private Mav2CommonEnum.CellularNetworkRadioType type;
        /// <summary>
        /// Signal quality in procent. If unknown, set to UINT8_MAX
        /// </summary>
        private byte quality;
        /// <summary>
        /// 4 (cid) + 2 each for status, mcc, mnc, lac and type (10) + 1 (quality) = 15 bytes.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 15;
        }
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var data = new byte[GetMaxByteSize()];
            // A short payload zero-fills the missing tail. A payload cut to 14 bytes yields
            // quality 0, which is a real reading rather than the 255 "unknown" value.
            Array.Copy(buffer, offset, data, 0, Math.Max(0, Math.Min(payloadSize, data.Length)));
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                this.cid = reader.ReadUInt32();
                // Both enums travel as 16-bit values whatever their declared underlying type.
                // Values outside the defined members are kept as-is, not rejected.
                this.status = (Mav2CommonEnum.CellularNetworkStatusFlag)reader.ReadUInt16();
                this.mcc = reader.ReadUInt16();
                this.mnc = reader.ReadUInt16();
                this.lac = reader.ReadUInt16();
                // type is read after lac and before quality. The order and the widths must mirror
                // Serialize exactly.
                this.type = (Mav2CommonEnum.CellularNetworkRadioType)reader.ReadUInt16();
                this.quality = reader.ReadByte();
            }
        }
        /// <summary>
        /// Always writes 15 bytes from index and returns 15. Fewer than 15 bytes of room throws
        /// from the fixed-size stream.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            using (var writer = new BinaryWriter(new MemoryStream(buffer, index, buffer.Length - index)))
            {
                writer.Write(this.cid);
                // The cast narrows to 16 bits to match the 2-byte wire width read in Deserialize.
                writer.Write((ushort)this.status);
                writer.Write(this.mcc);
                writer.Write(this.mnc);
                writer.Write(this.lac);
                // Same 2-byte narrowing as status; any enum bits above 16 are dropped.
                writer.Write((ushort)this.type);
                writer.Write(this.quality);
            }
            return 15;
        }
        public uint Cid
        {
            get
            {
                return this.cid;
            }
            set
            {
                this.cid = value;
            }
        }
        public Mav2CommonEnum.CellularNetworkStatusFlag Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }
        public ushort Mcc
        {
            get
            {
                return this.mcc;
            }
            set
            {
                this.mcc = value;
            }
        }
        public ushort Mnc
        {
            get
            {
                return this.mnc;
            }
            set
            {
                this.mnc = value;
            }
        }
        public ushort Lac
        {
            get
            {
                return this.lac;
            }
            set
            {
                this.lac = value;
            }
        }
        public Mav2CommonEnum.CellularNetworkRadioType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        public byte Quality
        {
            get
            {
                return this.quality;
            }
            set
            {
                this.quality = value;
            }
        }
        /// <summary>
        /// Leaves every field zero. That matches the "unknown" value for cid and lac, but not for
        /// mcc, mnc and quality, whose unknown markers are 65535, 65535 and 255.
        /// </summary>
        public CellularStatusPayload()
        {
        }
    }

    /// <summary>
    /// Class UtmGlobalPositionPacket. 
    /// </summary>
    public class UtmGlobalPositionPacket : PacketV2<UtmGlobalPositionPayload>
    {
        /// <summary>
        /// Kept equal to the MessageId getter below.
        /// </summary>
        public const int PacketMessageId = 340;
        public override int MessageId
        {
            get
            {
                return 340;
            }
        }
        /// <summary>
        /// Checksum seed for message 340.
        /// </summary>
        public override byte GetCrcEtra()
        {
            return 99;
        }
        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        /// <value>The payload.</value>
        private UtmGlobalPositionPayload uavcan_utm_global_position;
        public override UtmGlobalPositionPayload Payload
        {
            get
            {
                return uavcan_utm_global_position;
            }
            set
            {
                this.uavcan_utm_global_position = value;
            }
        }
        public override string Name
        {
            get
            {
                return "UTM_GLOBAL_POSITION";
            }
        }
        /// <summary>
        /// Create new packet: UTM_GLOBAL_POSITION
        /// </summary>
        public UtmGlobalPositionPacket()
        {
            // The payload exists from construction, so Payload is non-null unless its setter is
            // later given null.
            this.Payload = new UtmGlobalPositionPayload();
        }
    }
}
