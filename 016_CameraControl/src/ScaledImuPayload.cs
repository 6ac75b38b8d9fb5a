using System;
using System.Linq;

namespace CameraControl
{
    /// <summary>
    ///  Payload for the Scaled IMU Packet
    /// </summary>
    public class ScaledImuPayload : IPayload
    {
        private uint timeBootMs;
        private short xacc;
        private short yacc;
        private short zacc;
        private short xgyro;
        private short ygyro;
        private short zgyro;
        private short xmag;
        private short ymag;
        private short zmag;

        /// <summary>
        /// Gets maximum possible size of the payload
        /// </summary>
        /// <returns></returns>
        public byte GetMaxByteSize()
        {
            // 4 bytes of TimeBootMs plus nine 2-byte sensor values: 4 + 9 × 2 = 22. Deserialize
            // and Serialize both rely on this fixed layout.
            return 22;
        }

        /// <summary>
        /// Deserializes the payload from a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="payloadSize"></param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // Fields sit at fixed offsets in wire order, so the buffer must hold at least 22 bytes
            // from offset.
            TimeBootMs = Utility.ByteArrayToUtimType<uint>(buffer,offset,4);
            Xacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 4,2);
            Yacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 6,2);
            Zacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 8,2);
            Xgyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 10,2);
            Ygyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 12,2);
            Zgyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 14,2);
            Xmag = Utility.ByteArrayToUtimType<short>(buffer,offset + 16,2);
            Ymag = Utility.ByteArrayToUtimType<short>(buffer,offset + 18,2);
            Zmag = Utility.ByteArrayToUtimType<short>(buffer,offset + 20,2);
        }

        /// <summary>
        /// Serializes the fields of the payload to a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public int Serialize(byte[] buffer, int index)
        {
            // Offsets and lengths must mirror Deserialize exactly, or a value written here will
            // not read back unchanged. The buffer needs 22 bytes from index.
            Array.Copy(Utility.TypeToByteArray(TimeBootMs), 0, buffer, index + 0, 4);
            Array.Copy(Utility.TypeToByteArray(Xacc), 0, buffer, index + 4, 2);
            Array.Copy(Utility.TypeToByteArray(Yacc), 0, buffer, index + 6, 2);
            Array.Copy(Utility.TypeToByteArray(Zacc), 0, buffer, index + 8, 2);
            Array.Copy(Utility.TypeToByteArray(Xgyro), 0, buffer, index + 10, 2);
            Array.Copy(Utility.TypeToByteArray(Ygyro), 0, buffer, index + 12, 2);
            Array.Copy(Utility.TypeToByteArray(Zgyro), 0, buffer, index + 14, 2);
            Array.Copy(Utility.TypeToByteArray(Xmag), 0, buffer, index + 16, 2);
            Array.Copy(Utility.TypeToByteArray(Ymag), 0, buffer, index + 18, 2);
            Array.Copy(Utility.TypeToByteArray(Zmag), 0, buffer, index + 20, 2);

            // Every field is written at a fixed position, so the returned count is always the full
            // 22 bytes and the caller can advance by it.
            return GetMaxByteSize();
        }

        /// <summary>
        /// Timestamp (milliseconds since system boot)
        /// </summary>
        public uint TimeBootMs
        {
            // A uint of milliseconds wraps to zero after 2^32 ms, about 49.7 days of uptime.
            get { return timeBootMs; }
            set { timeBootMs = value; }
        }

        /// <summary>
        /// X acceleration (mg)
        /// DisplayUnitScale 0.0010 
        /// Units:g          
        /// </summary>
        public short Xacc
        {
            // Stored in mg. With the 0.0010 display scale, a stored 981 shows as 0.981 g.
            get { return xacc; }
            set { xacc = value; }
        }

        /// <summary>
        /// Y acceleration (mg)
        /// DisplayUnitScale 0.0010
        /// Units:g
        /// </summary>
        public short Yacc
        {
            get { return yacc; }
            set { yacc = value; }
        }

        /// <summary>
        /// Z acceleration (mg)
        /// DisplayUnitScale 0.0010
        /// Units:g
        /// </summary>
        public short Zacc
        {
            get { return zacc; }
            set { zacc = value; }
        }

        /// <summary>
        /// Angular speed around X axis (millirad/sec)
        /// </summary>
        public short Xgyro
        {
            // Unlike acceleration and magnetic field, no display scale is given for the gyro
            // values.
            get { return xgyro; }
            set { xgyro = value; }
        }

        /// <summary>
        /// Angular speed around Y axis (millirad/sec)
        /// </summary>
        public short Ygyro
        {
            get { return ygyro; }
            set { ygyro = value; }
        }

        /// <summary>
        /// Angular speed around Z axis (millirad/sec)
        /// </summary>
        public short Zgyro
        {
            get { return zgyro; }
            set { zgyro = value; }
        }

        /// <summary>
        /// X Magnetic field (milli tesla)
        /// DisplayUnitScale 0.0010 
        /// Units:Tesla           
        /// </summary>
        public short Xmag
        {
            // Stored in milli tesla. With the 0.0010 display scale, a stored 500 shows as 0.5
            // tesla.
            get { return xmag; }
            set { xmag = value; }
        }

        /// <summary>
        /// Y Magnetic field (milli tesla)
        /// DisplayUnitScale 0.0010
        /// Units:Tesla
        /// </summary>
        public short Ymag
        {
            get { return ymag; }
            set { ymag = value; }
        }

        /// <summary>
        /// Z Magnetic field (milli tesla)
        /// DisplayUnitScale 0.0010
        /// Units:Tesla
        /// </summary>
        public short Zmag
        {
            get { return zmag; }
            set { zmag = value; }
        }
    }
}
