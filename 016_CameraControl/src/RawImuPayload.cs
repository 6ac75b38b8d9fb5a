using System;
using System.Linq;

namespace CameraControl
{
    /// <summary>
    ///  Payload for the Raw IMU Packet
    /// </summary>
    public class RawImuPayload : IPayload
    {
        private ulong timeUsec;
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
            // 8 bytes of TimeUsec plus nine 2-byte sensor values: 8 + 9 × 2 = 26. The wider
            // timestamp shifts every sensor offset by 4 compared with the scaled payload.
            return 26;
        }

        /// <summary>
        /// Deserializes the payload from a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="payloadSize"></param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The buffer must hold at least 26 bytes from offset. The sensor fields start after
            // the 8-byte timestamp.
            TimeUsec = Utility.ByteArrayToUtimType<ulong>(buffer,offset,8);
            Xacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 8,2);
            Yacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 10,2);
            Zacc = Utility.ByteArrayToUtimType<short>(buffer,offset + 12,2);
            Xgyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 14,2);
            Ygyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 16,2);
            Zgyro = Utility.ByteArrayToUtimType<short>(buffer,offset + 18,2);
            Xmag = Utility.ByteArrayToUtimType<short>(buffer,offset + 20,2);
            Ymag = Utility.ByteArrayToUtimType<short>(buffer,offset + 22,2);
            Zmag = Utility.ByteArrayToUtimType<short>(buffer,offset + 24,2);
        }

        /// <summary>
        /// Serializes the fields of the payload to a buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public int Serialize(byte[] buffer, int index)
        {
            // Offsets and lengths must match Deserialize exactly, or values will not read back
            // unchanged. The buffer needs 26 bytes from index.
            Array.Copy(Utility.TypeToByteArray(TimeUsec), 0, buffer, index + 0, 8);
            Array.Copy(Utility.TypeToByteArray(Xacc), 0, buffer, index + 8, 2);
            Array.Copy(Utility.TypeToByteArray(Yacc), 0, buffer, index + 10, 2);
            Array.Copy(Utility.TypeToByteArray(Zacc), 0, buffer, index + 12, 2);
            Array.Copy(Utility.TypeToByteArray(Xgyro), 0, buffer, index + 14, 2);
            Array.Copy(Utility.TypeToByteArray(Ygyro), 0, buffer, index + 16, 2);
            Array.Copy(Utility.TypeToByteArray(Zgyro), 0, buffer, index + 18, 2);
            Array.Copy(Utility.TypeToByteArray(Xmag), 0, buffer, index + 20, 2);
            Array.Copy(Utility.TypeToByteArray(Ymag), 0, buffer, index + 22, 2);
            Array.Copy(Utility.TypeToByteArray(Zmag), 0, buffer, index + 24, 2);

            // Always the full 26 bytes, because every field is written at a fixed position.
            return GetMaxByteSize();
        }


        /// <summary>
        /// Timestamp (microseconds since UNIX epoch) in UTC. 0 for unknown. 
        /// Commonly filled by the precision time source of a GPS receiver.
        /// </summary>
        public ulong TimeUsec
        {
            // A ulong of microseconds covers far more than any realistic timestamp, so it does not
            // wrap in practice.
            get { return timeUsec; }
            set { timeUsec = value; }
        }

        /// <summary>
        /// X acceleration (raw)
        /// </summary>
        public short Xacc
        {
            // Raw sensor counts. Unlike the scaled payload, no display scale or unit is given for
            // these values.
            get { return xacc; }
            set { xacc = value; }
        }

        /// <summary>
        /// Y acceleration (raw)
        /// </summary>
        public short Yacc
        {
            get { return yacc; }
            set { yacc = value; }
        }

        /// <summary>
        /// Z acceleration (raw)
        /// </summary>
        public short Zacc
        {
            get { return zacc; }
            set { zacc = value; }
        }

        /// <summary>
        /// Angular speed around X axis (raw)
        /// </summary>
        public short Xgyro
        {
            get { return xgyro; }
            set { xgyro = value; }
        }

        /// <summary>
        /// Angular speed around Y axis (raw)
        /// </summary>
        public short Ygyro
        {
            get { return ygyro; }
            set { ygyro = value; }
        }

        /// <summary>
        /// Angular speed around Z axis (raw)
        /// </summary>
        public short Zgyro
        {
            get { return zgyro; }
            set { zgyro = value; }
        }

        /// <summary>
        /// X Magnetic field (raw)
        /// </summary>
        public short Xmag
        {
            get { return xmag; }
            set { xmag = value; }
        }

        /// <summary>
        /// Y Magnetic field (raw)
        /// </summary>
        public short Ymag
        {
            get { return ymag; }
            set { ymag = value; }
        }

        /// <summary>
        /// Z Magnetic field (raw)
        /// </summary>
        public short Zmag
        {
            get { return zmag; }
            set { zmag = value; }
        }
    }
}
