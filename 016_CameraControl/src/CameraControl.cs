using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Talvavel.Marshalling;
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
			return 0;
		}

		/// <summary>
		/// Gets or sets the Size. Image size, in bytes
		/// </summary>
        public UInt32 Size
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0u;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Width. Width of a matrix or image
		/// </summary>
        public UInt16 Width
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Height. Height of a matrix or image
		/// </summary>
        public UInt16 Height
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Packets. total data packets for chunking the image
		/// </summary>
        public UInt16 Packets
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Type. Not Defined
		/// </summary>
        public MavlinkDataStreamType Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return default(MavlinkDataStreamType);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Payload. payload size per packet (normally 253 byte, see DATA field size in message ENCAPSULATED_DATA) (254 for non encapsulated data, 0 for ERROR_STATUS and FILE_BYTES_WRITTEN)
		/// </summary>
        public Byte Payload
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Byte)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the JpgQuality. JPEG quality out of [1-100]
		/// </summary>
        public Byte JpgQuality
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Byte)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}


		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
			return 0;
		}

		/// <summary>
		///	Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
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
                return 0;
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
            return 0;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override EncapsulatedDataPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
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
			return 0;
		}

		/// <summary>
		/// Gets or sets the Seqnr. sequence number (starting at 0 on every transmission)
		/// </summary>
        public UInt16 Seqnr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Data. image data bytes
		/// </summary>
        public Byte[] Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return null;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Returns the number of items in the Byte array Data
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte GetDataMaxItemsCount()
		{
			// The count is returned as a byte, so Data can announce at most 255 items.
			return 0;
		}
        

		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
            return 0;
		}

		/// <summary>
		/// Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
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
                return 0;
            }
        }

        /// <summary>
        /// Returns the CRC extra
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 0;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override DistanceSensorPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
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
			return 0;
		}

		/// <summary>
		/// Gets or sets the TimeBootMs. Timestamp (time since system boot).
		/// </summary>
        public UInt32 TimeBootMs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return 0u;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the MinDistance. Minimum distance the sensor can measure in centimeters
		/// </summary>
        public UInt16 MinDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (UInt16)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the MaxDistance. Maximum distance the sensor can measure in centimeters
		/// </summary>
        public UInt16 MaxDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (UInt16)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the CurrentDistance. Current distance reading
		/// </summary>
        public UInt16 CurrentDistance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (UInt16)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Type. Type of distance sensor.
		/// </summary>
        public MavDistanceSensor Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return default(MavDistanceSensor);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Id. Onboard ID of the sensor
		/// </summary>
        public Byte Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Byte)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Orientation. Direction the sensor faces.
		/// </summary>
        public MavSensorOrientation Orientation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return default(MavSensorOrientation);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the Covariance. Measurement covariance, 0 for unknown / invalid readings
		/// </summary>
        public Byte Covariance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Byte)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the HorizontalFov. Horizontal Field of View (angle) where the distance measurement is valid and the field of view is known. Otherwise this is set to 0.
		/// </summary>
        public Single HorizontalFov
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Single)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
			}
		}

		/// <summary>
		/// Gets or sets the VerticalFov. Vertical Field of View (angle) where the distance measurement is valid and the field of view is known. Otherwise this is set to 0.
		/// </summary>
        public Single VerticalFov
		{
			[MethodImpl(MethodImplOptions.NoInlining)]get
			{
			    return (Single)0;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]set
			{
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
			    return null;
			}
		}


		/// <summary>
		/// Serialize the payload to memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Serialize(byte[] buffer, int index)
		{
			return 0;
		}

		/// <summary>
		///	Deserialize the payload from a memory buffer with handling of incomplete field
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DistanceSensorPayload()
		{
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
                return 0;
            }
        }

        /// <summary>
        /// Returns the CRC extra
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra()
        {
            return 0;
        }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        public override TerrainRequestPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
            }
        }

        /// <summary>
        /// Gets the FCompact Message name.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TerrainRequestPacket()
        {
        }
    }
}
