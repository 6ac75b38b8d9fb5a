namespace CameraControl
{
    using System;


    /// <summary>
    /// MAVLink of type, HilSensorPayload
    /// The IMU readings in SI units in NED body frame
    /// </summary>
    public class HilSensorPayload : IPayload
    {
        ulong m_TimeUsec;
        float m_Xacc;
        float m_Yacc;
        float m_Zacc;
        float m_Xgyro;
        float m_Ygyro;
        float m_Zgyro;
        float m_Xmag;
        float m_Ymag;
        float m_Zmag;
        float m_AbsPressure;
        float m_DiffPressure;
        float m_PressureAlt;
        float m_Temperature;
        uint m_FieldsUpdated;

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
            this.m_Xacc = BitConverter.ToSingle(buffer, offset + 8);
            this.m_Yacc = BitConverter.ToSingle(buffer, offset + 12);
            this.m_Zacc = BitConverter.ToSingle(buffer, offset + 16);
            this.m_Xgyro = BitConverter.ToSingle(buffer, offset + 20);
            this.m_Ygyro = BitConverter.ToSingle(buffer, offset + 24);
            this.m_Zgyro = BitConverter.ToSingle(buffer, offset + 28);
            this.m_Xmag = BitConverter.ToSingle(buffer, offset + 32);
            this.m_Ymag = BitConverter.ToSingle(buffer, offset + 36);
            this.m_Zmag = BitConverter.ToSingle(buffer, offset + 40);
            this.m_AbsPressure = BitConverter.ToSingle(buffer, offset + 44);
            this.m_DiffPressure = BitConverter.ToSingle(buffer, offset + 48);
            this.m_PressureAlt = BitConverter.ToSingle(buffer, offset + 52);
            this.m_Temperature = BitConverter.ToSingle(buffer, offset + 56);
            this.m_FieldsUpdated = BitConverter.ToUInt32(buffer, offset + 60);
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
            BitConverter.GetBytes(this.m_Xacc).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(this.m_Yacc).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(this.m_Zacc).CopyTo(buffer, index + 16);
            BitConverter.GetBytes(this.m_Xgyro).CopyTo(buffer, index + 20);
            BitConverter.GetBytes(this.m_Ygyro).CopyTo(buffer, index + 24);
            BitConverter.GetBytes(this.m_Zgyro).CopyTo(buffer, index + 28);
            BitConverter.GetBytes(this.m_Xmag).CopyTo(buffer, index + 32);
            BitConverter.GetBytes(this.m_Ymag).CopyTo(buffer, index + 36);
            BitConverter.GetBytes(this.m_Zmag).CopyTo(buffer, index + 40);
            BitConverter.GetBytes(this.m_AbsPressure).CopyTo(buffer, index + 44);
            BitConverter.GetBytes(this.m_DiffPressure).CopyTo(buffer, index + 48);
            BitConverter.GetBytes(this.m_PressureAlt).CopyTo(buffer, index + 52);
            BitConverter.GetBytes(this.m_Temperature).CopyTo(buffer, index + 56);
            BitConverter.GetBytes(this.m_FieldsUpdated).CopyTo(buffer, index + 60);
            return 64;
        }

        #region Auto-Generated Members

        /// <summary>
        /// Timestamp (microseconds, synced to UNIX time or since system boot)
        /// </summary>
        public ulong TimeUsec
        {
            // The time base can be UNIX-synced or time since boot, so don't compare it directly
            // with wall-clock time.
            get { return this.m_TimeUsec; }
            set { this.m_TimeUsec = value; }
        }

        /// <summary>
        /// X acceleration (m/s^2)
        /// </summary>
        public float Xacc
        {
            // Axes are in the NED body frame, so positive Z points down.
            get { return this.m_Xacc; }
            set { this.m_Xacc = value; }
        }

        /// <summary>
        /// Y acceleration (m/s^2)
        /// </summary>
        public float Yacc
        {
            get { return this.m_Yacc; }
            set { this.m_Yacc = value; }
        }

        /// <summary>
        /// Z acceleration (m/s^2)
        /// </summary>
        public float Zacc
        {
            get { return this.m_Zacc; }
            set { this.m_Zacc = value; }
        }

        /// <summary>
        /// Angular speed around X axis (rad / sec)
        /// </summary>
        public float Xgyro
        {
            // In radians per second, where 1 rad/s is about 57.3 degrees per second.
            get { return this.m_Xgyro; }
            set { this.m_Xgyro = value; }
        }

        /// <summary>
        /// Angular speed around Y axis (rad / sec)
        /// </summary>
        public float Ygyro
        {
            get { return this.m_Ygyro; }
            set { this.m_Ygyro = value; }
        }

        /// <summary>
        /// Angular speed around Z axis (rad / sec)
        /// </summary>
        public float Zgyro
        {
            get { return this.m_Zgyro; }
            set { this.m_Zgyro = value; }
        }

        /// <summary>
        /// X Magnetic field (Gauss)
        /// </summary>
        public float Xmag
        {
            // In Gauss, where 1 Gauss equals 100 microtesla, so 0.5 Gauss is 50 microtesla.
            get { return this.m_Xmag; }
            set { this.m_Xmag = value; }
        }

        /// <summary>
        /// Y Magnetic field (Gauss)
        /// </summary>
        public float Ymag
        {
            get { return this.m_Ymag; }
            set { this.m_Ymag = value; }
        }

        /// <summary>
        /// Z Magnetic field (Gauss)
        /// </summary>
        public float Zmag
        {
            get { return this.m_Zmag; }
            set { this.m_Zmag = value; }
        }

        /// <summary>
        /// Absolute pressure in millibar
        /// </summary>
        public float AbsPressure
        {
            // 1 millibar equals 100 pascals, so 1013.25 mbar is 101325 Pa, which is standard
            // sea-level pressure.
            get { return this.m_AbsPressure; }
            set { this.m_AbsPressure = value; }
        }

        /// <summary>
        /// Differential pressure (airspeed) in millibar
        /// </summary>
        public float DiffPressure
        {
            // Also in millibar, not pascals, so convert before using it to compute airspeed.
            get { return this.m_DiffPressure; }
            set { this.m_DiffPressure = value; }
        }

        /// <summary>
        /// Altitude calculated from pressure
        /// </summary>
        public float PressureAlt
        {
            get { return this.m_PressureAlt; }
            set { this.m_PressureAlt = value; }
        }

        /// <summary>
        /// Temperature in degrees celsius
        /// </summary>
        public float Temperature
        {
            // A float in whole degrees Celsius, where 25.5 means 25.5 °C. This differs from the
            // centi-degree short used by OpticalFlowRadPayload.Temperature.
            get { return this.m_Temperature; }
            set { this.m_Temperature = value; }
        }

        /// <summary>
        /// Bitmask for fields that have updated since last message
        /// </summary>
        public uint FieldsUpdated
        {
            // Each set bit marks a field changed since the last message. A value of 0 means
            // nothing was updated, so readers can skip unchanged values.
            get { return this.m_FieldsUpdated; }
            set { this.m_FieldsUpdated = value; }
        }
        #endregion
    }
}
