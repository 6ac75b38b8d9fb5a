using System;
using System.Collections.Generic;

namespace CameraControl
{
    /// <summary>
    /// Obstacle distances in front of the sensor, starting from the left in increment degrees to the right<para></para>
    ///  (see MAV_MSG_ID_OBSTACLE_DISTANCE).<para></para>
    /// 
    /// UDP Serialized Size: 172,
    /// UART Serialized Size: 167,
    /// 
    /// This packet's CrcExtra is 23.
    /// 
    /// </summary>
    public class ObstacleDistancePacket : PacketV2<ObstacleDistancePayload>
    {
        /// <summary>
        /// Must stay equal to the 330 returned by MessageId. Being a constant, it can be read
        /// without a packet instance.
        /// </summary>
        public const int PacketMessageId = 330;
        
        public override int MessageId 
        {
            get
            {
                return 330;
            }
        }

        /// <summary>
        /// Returns 23, the designated CrcEtra-byte of this packet type.
        /// </summary>
        public override byte GetCrcEtra()
        {
            // This byte seeds the checksum for message 330, so it must match the value the other
            // end uses for this message.
            return 23;
        }
        
        private ObstacleDistancePayload _payload;

        public override ObstacleDistancePayload Payload
        {
            get
            {
                // Null until a payload is assigned. The setter keeps the caller's object itself,
                // so later changes to it show through the packet.
                return _payload;
            }

            set
            {
                _payload = value;
            }
        }
            
        /// <summary>
        /// Set packet name using specification name.
        /// </summary>
        public override string Name { get { return "OBSTACLE_DISTANCE"; }}
    }
    public class ObstacleDistancePayload : IPayload
    {
        // member fields
        private ulong _timeUsec;
        /// <summary>
        /// The array length sets how many distances Serialize and Deserialize handle, so a
        /// replacement array should keep 72 entries to agree with GetDistancesMaxItemsCount.
        /// </summary>
        private ushort[] _distances = new ushort[72];
        private ushort _minDistance;
        private ushort _maxDistance;
        private Mav2CommonEnum.MavDistanceSensor _sensorType;
        /// <summary>
        /// With Increment 5, element 3 points 15 degrees to the right of the first element.
        /// </summary>
        private byte _increment;

        /// <summary>
        /// Max byte size of this packet's payload.
        /// </summary>
        public byte GetMaxByteSize() { return 167; }

        /// <summary>
        /// Deserialize fields from a 167 byte payload.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {

            // Multi-byte fields follow the host byte order that BitConverter uses.
            TimeUsec = BitConverter.ToUInt64(buffer, offset + 0);
            MinDistance = BitConverter.ToUInt16(buffer, offset + 8);
            MaxDistance = BitConverter.ToUInt16(buffer, offset + 10);
            // The cast accepts any byte, including values with no named MavDistanceSensor member.
            SensorType = (Mav2CommonEnum.MavDistanceSensor)buffer[offset + 12];
            Increment = (byte)buffer[offset + 13];

            // Element i starts at offset 14 + 2*i, so the last of 72 entries sits at bytes
            // 156-157.
            for (var i = 0; i < Distances.Length; i++)
                Distances[i] = BitConverter.ToUInt16(buffer, offset + 14 + i * 2);
        }

        /// <summary>
        /// Serialize fields into a 167 byte payload.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(TimeUsec).CopyTo(buffer, index + 0);
            BitConverter.GetBytes(MinDistance).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(MaxDistance).CopyTo(buffer, index + 10);
            buffer[index + 12] = (byte)SensorType;
            buffer[index + 13] = Increment;

            for (var i = 0; i < Distances.Length; i++)
                BitConverter.GetBytes(Distances[i]).CopyTo(buffer, index + 14 + i * 2);

            // For 72 distances this is 14 + 144 = 158 bytes.
            return 14 + Distances.Length * 2;
        }

        /// <summary>
        /// Time since system boot (microseconds)&lt;br&gt;<para></para>
        ///  Units: us
        /// </summary>
        public ulong TimeUsec { get { return _timeUsec; } set { _timeUsec = value; } }

        /// <summary>
        /// Distance of obstacles detected from a ray drawn from the distance sensor using the orientation specified below, starting from the left in increment<para></para>
        ///  degrees to the right. The field is zero if the data is invalid (sensor didn&#39;t sense anything). A value of &#39;0&#39; represents direct contact and &#39;65535&#39; represents nothing detected.<para> </para>
        ///  
        ///  Units: cm
        /// </summary>
        public ushort[] Distances { get { return _distances; } set { _distances = value; } } //length == 72

        /// <summary>
        /// Maximum number of elements in Distances array
        /// </summary>
        public byte GetDistancesMaxItemsCount()
        {
            return 72;
        }

        /// <summary>
        /// Minimum distance the sensor can measure.<para></para>
        ///  
        ///  Units: cm
        /// </summary>
        public ushort MinDistance { get { return _minDistance; } set { _minDistance = value; } }

        /// <summary>
        /// Maximum distance the sensor can measure.<para></para>
        ///  
        ///  Units: cm
        /// </summary>
        public ushort MaxDistance { get { return _maxDistance; } set { _maxDistance = value; } }

        /// <summary>
        /// Class id of the sensor that measured the distances (&lt;a href=&quot;#MAV_DISTANCE_SENSOR&quot;&gt;MAV_DISTANCE_SENSOR&lt;/a&gt;).
        /// </summary>
        public Mav2CommonEnum.MavDistanceSensor SensorType { get { return _sensorType; } set { _sensorType = value; } }

        /// <summary>
        /// Angular width in degrees of each array element. (Note that the first element is located along the X-axis of the drone, pointing forward.)
        /// </summary>
        public byte Increment { get { return _increment; } set { _increment = value; } }

    }
}
