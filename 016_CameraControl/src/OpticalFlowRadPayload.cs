namespace CameraControl
{
    using System;


    /// <summary>
    /// MAVLink of type, OpticalFlowRadPayload
    /// Optical flow from a flow sensor (e.g. optical mouse sensor), enhanced with rotation compensation
    /// </summary>
    public class OpticalFlowRadPayload : IPayload
    {
        ulong m_TimeUsec;
        uint m_IntegrationTimeUs;
        float m_IntegratedX;
        float m_IntegratedY;
        float m_IntegratedXgyro;
        float m_IntegratedYgyro;
        float m_IntegratedZgyro;
        uint m_TimeDeltaDistanceUs;
        float m_Distance;
        short m_Temperature;
        byte m_SensorId;
        byte m_Quality;

        /// <summary>
        /// Maximum size of the payload in bytes
        /// </summary>
        public byte GetMaxByteSize()
        {
            //Determined from summation of field definitions in message definition file.
            return MavlinkUtil.PayloadMaxByteSize;
        }

        /// <summary>
        /// Payload data deserializer
        /// </summary>
        /// <param name="buffer">data input buffer</param>
        /// <param name="offset">Offset from beginning of data input buffer (MAVLink inherent offset is 10)</param>
        /// <param name="payloadSize">size of MAVLink payload, typically found in header.</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this.m_TimeUsec = BitConverter.ToUInt64(buffer, offset);
            this.m_IntegrationTimeUs = BitConverter.ToUInt32(buffer, offset + 8);
            this.m_IntegratedX = BitConverter.ToSingle(buffer, offset + 12);
            this.m_IntegratedY = BitConverter.ToSingle(buffer, offset + 16);
            this.m_IntegratedXgyro = BitConverter.ToSingle(buffer, offset + 20);
            this.m_IntegratedYgyro = BitConverter.ToSingle(buffer, offset + 24);
            this.m_IntegratedZgyro = BitConverter.ToSingle(buffer, offset + 28);
            this.m_TimeDeltaDistanceUs = BitConverter.ToUInt32(buffer, offset + 32);
            this.m_Distance = BitConverter.ToSingle(buffer, offset + 36);
            this.m_Temperature = BitConverter.ToInt16(buffer, offset + 40);
            this.m_SensorId = buffer[offset + 42];
            this.m_Quality = buffer[offset + 43];
        }


        /// <summary>
        /// Payload data serializer
        /// </summary>
        /// <param name="buffer"> data buffer which the payload will be copied into.  Buffer length must
        /// be between min and max length of this payload.</param>
        /// <param name="index">Index into the buffer which this message type will be serialized into.</param>
        /// <returns>size of the actual data, between payload min and max length.</returns>
        public int Serialize( byte[] buffer,  int index)
        {
            BitConverter.GetBytes(this.m_TimeUsec).CopyTo(buffer, index);
            BitConverter.GetBytes(this.m_IntegrationTimeUs).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.m_IntegratedX).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.m_IntegratedY).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.m_IntegratedXgyro).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.m_IntegratedYgyro).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(this.m_IntegratedZgyro).CopyTo(buffer, index + 28);
            BitConverter.GetBytes(this.m_TimeDeltaDistanceUs).CopyTo(buffer, index + 32);
            BitConverter.GetBytes(this.m_Distance).CopyTo(buffer, index + 36);
            BitConverter.GetBytes(this.m_Temperature).CopyTo(buffer, index + 40);
            buffer[index + 42] = this.m_SensorId;
            buffer[index + 43] = this.m_Quality;
            return 44;
        }

        #region Auto-Generated Members

        /// <summary>
        /// Timestamp (microseconds since UNIX epoch) in UTC. 0 for unknown. Commonly filled by the precision time source of a GPS receiver.
        /// </summary>
        public ulong TimeUsec
        {
            // Zero means unknown, so check for 0 before converting this to a UTC date.
            get { return this.m_TimeUsec; }
            set { this.m_TimeUsec = value; }
        }

        /// <summary>
        /// Integration time in microseconds. Divide integrated_x and integrated_y by the integration time to obtain average flow. The integration time also indicates the.
        /// </summary>
        public uint IntegrationTimeUs
        {
            // Average flow is IntegratedX divided by this time in seconds. For example, 0.02 rad
            // over 20000 us gives 1 rad/s. A value of 0 would divide by zero, so check it first.
            // As a uint it covers at most about 4295 seconds.
            get { return this.m_IntegrationTimeUs; }
            set { this.m_IntegrationTimeUs = value; }
        }

        /// <summary>
        /// Flow in radians around X axis (Sensor RH rotation about the X axis induces a positive flow. Sensor linear motion along the positive Y axis induces a negative flow.
        /// </summary>
        public float IntegratedX
        {
            // The sign rule differs between the axes. Motion along +Y gives negative X flow, while
            // motion along +X gives positive Y flow.
            get { return this.m_IntegratedX; }
            set { this.m_IntegratedX = value; }
        }

        /// <summary>
        /// Flow in radians around Y axis (Sensor RH rotation about the Y axis induces a positive flow. Sensor linear motion along the positive X axis induces a positive flow.
        /// </summary>
        public float IntegratedY
        {
            get { return this.m_IntegratedY; }
            set { this.m_IntegratedY = value; }
        }

        /// <summary>
        /// RH rotation around X axis
        /// </summary>
        public float IntegratedXgyro
        {
            get { return this.m_IntegratedXgyro; }
            set { this.m_IntegratedXgyro = value; }
        }

        /// <summary>
        /// RH rotation around Y axis
        /// </summary>
        public float IntegratedYgyro
        {
            get { return this.m_IntegratedYgyro; }
            set { this.m_IntegratedYgyro = value; }
        }

        /// <summary>
        /// RH rotation around Z axis
        /// </summary>
        public float IntegratedZgyro
        {
            get { return this.m_IntegratedZgyro; }
            set { this.m_IntegratedZgyro = value; }
        }

        /// <summary>
        /// Time since the distance was sampled.
        /// </summary>
        public uint TimeDeltaDistanceUs
        {
            get { return this.m_TimeDeltaDistanceUs; }
            set { this.m_TimeDeltaDistanceUs = value; }
        }

        /// <summary>
        /// Distance to the center of the flow field in meters. Positive value (including zero): distance known. Negative value: Unknown distance.
        /// </summary>
        public float Distance
        {
            // Zero counts as a known distance and only negative values mean unknown, so test with
            // < 0, not <= 0.
            get { return this.m_Distance; }
            set { this.m_Distance = value; }
        }

        /// <summary>
        /// Temperature * 100 in centi-degrees Celsius
        /// </summary>
        public short Temperature
        {
            // Stored as a short in centi-degrees, so 2534 means 25.34 °C and the range is about
            // -327.68 to 327.67 °C. HilSensorPayload.Temperature is instead a float in whole
            // degrees.
            get { return this.m_Temperature; }
            set { this.m_Temperature = value; }
        }

        /// <summary>
        /// Sensor ID
        /// </summary>
        public byte SensorId
        {
            get { return this.m_SensorId; }
            set { this.m_SensorId = value; }
        }

        /// <summary>
        /// Optical flow quality / confidence. 0: bad, 255: maximum quality
        /// </summary>
        public byte Quality
        {
            // Higher is better. 0 marks bad flow and 255 the highest confidence, so 128 is roughly
            // mid-range.
            get { return this.m_Quality; }
            set { this.m_Quality = value; }
        }
        #endregion
    }
}
