using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;
namespace CameraControl
{
    //Package CameraControl
    //Message     DataTransmissionHandshakePayload   130
    
    /// <summary>
    /// Payload of the packet 130, Data stream is sent for an image.
    /// </summary>
    public class DataTransmissionHandshakePayload : IPayload
    {
        /// <summary>
        /// Size, Packets and Payload must agree so that Packets chunks of Payload bytes cover Size.
        /// For example, a 10000-byte image in 253-byte chunks needs 40 packets, since 39 full
        /// chunks hold only 9867 bytes.
        /// </summary>
        private UInt32 size;
        private UInt16 width;
        private UInt16 height;
        /// <summary>
        /// Packets is a UInt16, so a single transmission can announce no more than 65535 chunks.
        /// </summary>
        private UInt16 packets;
        /// <summary>
        /// The stream type says how the chunks that follow are to be read, so it must be set before
        /// the first EncapsulatedDataPayload goes out.
        /// </summary>
        private MavlinkDataStreamType type;
        /// <summary>
        /// This holds the byte count of each data chunk, not the message payload. As a Byte it tops
        /// out at 255, which covers both the 253 and 254 chunk sizes named on the Payload property.
        /// </summary>
        private Byte payload;
        /// <summary>
        /// JPEG quality is meaningful only from 1 to 100, even though the Byte can hold values up
        /// to 255.
        /// </summary>
        private Byte jpgQuality;

		/// <summary>
		/// Returns the maximum byte size with the largest array count based on the array size attribute
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte GetMaxByteSize()
		{
			// The result is a byte, so the largest size it can report is 255, which is the MAVLink
			// 2 payload limit.
			return 13;
		}

		/// <summary>
		/// Gets or sets the Size. Image size, in bytes
		/// </summary>
        public UInt32 Size
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.size;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.size = value;
			}
		}

		/// <summary>
		/// Gets or sets the Width. Width of a matrix or image
		/// </summary>
        public UInt16 Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.width;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.width = value;
			}
		}

		/// <summary>
		/// Gets or sets the Height. Height of a matrix or image
		/// </summary>
        public UInt16 Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.height;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.height = value;
			}
		}

		/// <summary>
		/// Gets or sets the Packets. total data packets for chunking the image
		/// </summary>
        public UInt16 Packets
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.packets;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.packets = value;
			}
		}

		/// <summary>
		/// Gets or sets the Type. Not Defined
		/// </summary>
        public MavlinkDataStreamType Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.type;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.type = value;
			}
		}

		/// <summary>
		/// Gets or sets the Payload. payload size per packet (normally 253 byte, see DATA field size in message ENCAPSULATED_DATA) (254 for non encapsulated data, 0 for ERROR_STATUS and FILE_BYTES_WRITTEN)
		/// </summary>
        public Byte Payload
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.payload;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.payload = value;
			}
		}

		/// <summary>
		/// Gets or sets the JpgQuality. JPEG quality out of [1-100]
		/// </summary>
        public Byte JpgQuality
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.jpgQuality;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.jpgQuality = value;
			}
		}


		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
			BitConverter.GetBytes(this.size).CopyTo(buffer, index);
			BitConverter.GetBytes(this.width).CopyTo(buffer, index + 4);
			BitConverter.GetBytes(this.height).CopyTo(buffer, index + 6);
			BitConverter.GetBytes(this.packets).CopyTo(buffer, index + 8);
			buffer[index + 10] = (byte)this.type;
			buffer[index + 11] = this.payload;
			buffer[index + 12] = this.jpgQuality;
			return 13;
		}

		/// <summary>
		///	Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
			this.size = BitConverter.ToUInt32(buffer, offset);
			this.width = BitConverter.ToUInt16(buffer, offset + 4);
			this.height = BitConverter.ToUInt16(buffer, offset + 6);
			this.packets = BitConverter.ToUInt16(buffer, offset + 8);
			this.type = (MavlinkDataStreamType)buffer[offset + 10];
			this.payload = buffer[offset + 11];
			this.jpgQuality = buffer[offset + 12];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataTransmissionHandshakePayload()
		{
		}
    }

    //Package CameraControl
    //Message     EncapsulatedDataPacket             131
    

    /// <summary>
    /// Packet 131, Down sampled data will be sent over a link
    /// </summary>
    public class EncapsulatedDataPacket : PacketV2<EncapsulatedDataPayload>
    {      
        /// <summary>
        /// A public const is copied into every assembly that reads it when that assembly is
        /// compiled, so changing this id also requires rebuilding those assemblies.
        /// </summary>
        public const int PacketMessageId = 131;

        private EncapsulatedDataPayload payload;

        /// <summary>
        /// Gets the Message id.
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Returns the CRC extra
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            // The CRC extra is a per-message byte folded into the MAVLink checksum, so a peer
            // built with a different field layout for this message id fails the check instead of
            // misreading the fields.
            return 223;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override EncapsulatedDataPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.payload;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.payload = value;
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return "ENCAPSULATED_DATA";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EncapsulatedDataPacket()
        {
        }
    }

    //Package CameraControl
    //Message     EncapsulatedDataPayload            131
    
    /// <summary>
    /// Payload of the packet 131, Down sampled data will be sent over a link
    /// </summary>
    public class EncapsulatedDataPayload : IPayload
    {
        /// <summary>
        /// Seqnr restarts at 0 for every transmission and is a UInt16, so it stays distinct for at
        /// most 65536 chunks, which at 253 bytes each is 16,580,608 bytes per image.
        /// </summary>
        private UInt16 seqnr;
        /// <summary>
        /// The receiver uses Seqnr, not arrival order, to decide where this chunk goes in the
        /// image.
        /// </summary>
        private Byte[] data;

		/// <summary>
		/// Returns the maximum byte size with the largest array count based on the array size attribute
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte GetMaxByteSize()
		{
			return 255;
		}

		/// <summary>
		/// Gets or sets the Seqnr. sequence number (starting at 0 on every transmission)
		/// </summary>
        public UInt16 Seqnr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.seqnr;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.seqnr = value;
			}
		}

		/// <summary>
		/// Gets or sets the Data. image data bytes
		/// </summary>
        public Byte[] Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.data = value;
			}
		}

		/// <summary>
		/// Returns the number of items in the Byte array Data
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte GetDataMaxItemsCount()
		{
			// The count is returned as a byte, so Data can announce at most 255 items.
			return 253;
		}
        

		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
            BitConverter.GetBytes(this.seqnr).CopyTo(buffer, index);
            this.data.Resize(GetDataMaxItemsCount()).CopyTo(buffer, index + 2);
            return 255;
		}

		/// <summary>
		/// Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
			this.seqnr = BitConverter.ToUInt16(buffer, offset);
			this.data = buffer.CopyTo(offset + 2, GetDataMaxItemsCount());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EncapsulatedDataPayload()
		{
		}
    }

    //Package CameraControl
    //Message     DistanceSensorPacket               132
    

    /// <summary>
    /// Packet 132, Distance sensor
    /// </summary>
    public class DistanceSensorPacket : PacketV2<DistanceSensorPayload>
    {      
        /// <summary>
        /// The id must be the same on both ends of the link because it selects which payload type
        /// decodes the bytes.
        /// </summary>
        public const int PacketMessageId = 132;

        private DistanceSensorPayload payload;

        /// <summary>
        /// Gets the Message id.
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Returns the CRC extra
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 85;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override DistanceSensorPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.payload;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.payload = value;
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return "DISTANCE_SENSOR";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DistanceSensorPacket()
        {
        }
    }


    /// <summary>
    /// Payload of the packet 132, Distance sensor
    /// </summary>
    public class DistanceSensorPayload : IPayload
    {
        /// <summary>
        /// The timestamp counts milliseconds since boot in a UInt32, so it wraps after about 49.7
        /// days of uptime.
        /// </summary>
        private UInt32 timeBootMs;
        /// <summary>
        /// MinDistance, MaxDistance and CurrentDistance are UInt16 centimetre values, so the
        /// largest reading is 65535 cm, which is 655.35 m.
        /// </summary>
        private UInt16 minDistance;
        private UInt16 maxDistance;
        private UInt16 currentDistance;
        private MavDistanceSensor type;
        /// <summary>
        /// Id tells apart several sensors on one vehicle, so it is combined with Orientation and
        /// Type rather than standing alone.
        /// </summary>
        private Byte id;
        private MavSensorOrientation orientation;
        /// <summary>
        /// A covariance of 0 marks the reading as unknown or invalid, not as perfectly certain.
        /// </summary>
        private Byte covariance;
        /// <summary>
        /// A field of view of 0 means the angle is unknown, not that the beam is infinitely narrow.
        /// </summary>
        private Single horizontalFov;
        private Single verticalFov;
        /// <summary>
        /// The field is readonly, so only the array reference is fixed and its elements can still
        /// change; with no setter on Quaternion, callers fill the four components in place.
        /// </summary>
        private readonly float[] quaternion;

        /// <summary>
		/// Returns the maximum byte size with the largest array count based on the array size attribute
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte GetMaxByteSize()
		{
			// 14 bytes, then the extensions this class holds: two FOV floats and the quaternion.
			return 38;
		}

		/// <summary>
		/// Gets or sets the TimeBootMs. Timestamp (time since system boot).
		/// </summary>
        public UInt32 TimeBootMs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.timeBootMs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.timeBootMs = value;
			}
		}

		/// <summary>
		/// Gets or sets the MinDistance. Minimum distance the sensor can measure in centimeters
		/// </summary>
        public UInt16 MinDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.minDistance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.minDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the MaxDistance. Maximum distance the sensor can measure in centimeters
		/// </summary>
        public UInt16 MaxDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.maxDistance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.maxDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the CurrentDistance. Current distance reading
		/// </summary>
        public UInt16 CurrentDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.currentDistance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.currentDistance = value;
			}
		}

		/// <summary>
		/// Gets or sets the Type. Type of distance sensor.
		/// </summary>
        public MavDistanceSensor Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.type;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.type = value;
			}
		}

		/// <summary>
		/// Gets or sets the Id. Onboard ID of the sensor
		/// </summary>
        public Byte Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.id;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.id = value;
			}
		}

		/// <summary>
		/// Gets or sets the Orientation. Direction the sensor faces.
		/// </summary>
        public MavSensorOrientation Orientation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.orientation;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.orientation = value;
			}
		}

		/// <summary>
		/// Gets or sets the Covariance. Measurement covariance, 0 for unknown / invalid readings
		/// </summary>
        public Byte Covariance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.covariance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.covariance = value;
			}
		}

		/// <summary>
		/// Gets or sets the HorizontalFov. Horizontal Field of View (angle) where the distance measurement is valid and the field of view is known. Otherwise this is set to 0.
		/// </summary>
        public Single HorizontalFov
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.horizontalFov;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.horizontalFov = value;
			}
		}

		/// <summary>
		/// Gets or sets the VerticalFov. Vertical Field of View (angle) where the distance measurement is valid and the field of view is known. Otherwise this is set to 0.
		/// </summary>
        public Single VerticalFov
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.verticalFov;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			    this.verticalFov = value;
			}
		}

		/// <summary>
		/// Gets or sets the Quaternion. Quaternion of the sensor orientation. Zero-rotation covariance.
		/// </summary>
        public Single[] Quaternion
		{
			// The getter exposes the array itself, so writes through it change this payload's
			// stored quaternion.
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return this.quaternion;
			}
		}


		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
			BitConverter.GetBytes(this.timeBootMs).CopyTo(buffer, index);
			BitConverter.GetBytes(this.minDistance).CopyTo(buffer, index + 4);
			BitConverter.GetBytes(this.maxDistance).CopyTo(buffer, index + 6);
			BitConverter.GetBytes(this.currentDistance).CopyTo(buffer, index + 8);
			buffer[index + 10] = (byte)this.type;
			buffer[index + 11] = this.id;
			buffer[index + 12] = (byte)this.orientation;
			buffer[index + 13] = this.covariance;
			BitConverter.GetBytes(this.horizontalFov).CopyTo(buffer, index + 14);
			BitConverter.GetBytes(this.verticalFov).CopyTo(buffer, index + 18);
			for (var i = 0; i < 4; i++)
			{
				BitConverter.GetBytes(this.quaternion[i]).CopyTo(buffer, index + 22 + 4 * i);
			}
			return 38;
		}

		/// <summary>
		///	Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
			this.timeBootMs = BitConverter.ToUInt32(buffer, offset);
			this.minDistance = BitConverter.ToUInt16(buffer, offset + 4);
			this.maxDistance = BitConverter.ToUInt16(buffer, offset + 6);
			this.currentDistance = BitConverter.ToUInt16(buffer, offset + 8);
			this.type = (MavDistanceSensor)buffer[offset + 10];
			this.id = buffer[offset + 11];
			this.orientation = (MavSensorOrientation)buffer[offset + 12];
			this.covariance = buffer[offset + 13];
			this.horizontalFov = BitConverter.ToSingle(buffer, offset + 14);
			this.verticalFov = BitConverter.ToSingle(buffer, offset + 18);
			for (var i = 0; i < 4; i++)
			{
				this.quaternion[i] = BitConverter.ToSingle(buffer, offset + 22 + 4 * i);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DistanceSensorPayload()
		{
			this.quaternion = new float[4];
		}
    }

    //Package CameraControl
    //Message     TerrainRequestPacket               133
    

    /// <summary>
    /// Packet 133, Request for terrain data and terrain status
    /// </summary>
    public class TerrainRequestPacket : PacketV2<TerrainRequestPayload>
    {      
        /// <summary>
        /// Same rule as the other packet ids: code that reads this constant has to be rebuilt when
        /// the value changes.
        /// </summary>
        public const int PacketMessageId = 133;

        private TerrainRequestPayload payload;

        /// <summary>
        /// Gets the Message id.
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return PacketMessageId;
            }
        }

        /// <summary>
        /// Returns the CRC extra
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 6;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override TerrainRequestPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.payload;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.payload = value;
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return "TERRAIN_REQUEST";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TerrainRequestPacket()
        {
        }
    }
}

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
