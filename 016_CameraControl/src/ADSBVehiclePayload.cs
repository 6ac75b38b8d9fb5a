
namespace CameraControl
{
    /// <summary>
    /// The location and information of an ADSB vehicle
    /// </summary>
    public class AdsbVehiclePayload : IPayload
    {
        private uint _icaoAddress;

        /// <summary>
        /// ICAO address
        /// </summary>
        public uint IcaoAddress
        {
            get { return _icaoAddress; }
            set { _icaoAddress = value; }
        }
        private int _lat;

        /// <summary>
        /// Latitude (WGS84), expressed as degrees * 1E7
        /// </summary>
        public int Lat
        {
            get { return _lat; }
            set { _lat = value; }
        }
        private int _lon;

        /// <summary>
        /// Longitude (WGS84), expressed as degrees * 1E7
        /// </summary>
        public int Lon
        {
            get { return _lon; }
            set { _lon = value; }
        }
        private int _altitude;

        /// <summary>
        /// Altitude(ASL), expressed as mm
        /// </summary>
        public int Altitude
        {
            get { return _altitude; }
            set { _altitude = value; }
        }
        private ushort _heading;

        /// <summary>
        /// Course over ground, expressed as cdeg. When unknown set to UINT16_MAX.
        /// </summary>
        public ushort Heading
        {
            get { return _heading; }
            set { _heading = value; }
        }
        private ushort _horVelocity;

        /// <summary>
        /// The horizontal velocity, expressed as cm/s. When unknown set to UINT16_MAX.
        /// </summary>
        public ushort HorVelocity
        {
            get { return _horVelocity; }
            set { _horVelocity = value; }
        }
        private short _verVelocity;

        /// <summary>
        /// The average changed of altitude with time. It is included in the message to help better predict the future location of the vehicle. Expressed as cm/s. When unknown set to INT16_MAX.
        /// </summary>
        public short VerVelocity
        {
            get { return _verVelocity; }
            set { _verVelocity = value; }
        }
        private Mav2CommonEnum.AdsbFlags _flags;

        /// <summary>
        /// Flags to indicate various statuses including valid data fields
        /// </summary>
        public Mav2CommonEnum.AdsbFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }
        private ushort _squawk;

        /// <summary>
        /// Squawk code
        /// </summary>
        public ushort Squawk
        {
            get { return _squawk; }
            set { _squawk = value; }
        }
        private Mav2CommonEnum.AdsbAltitudeType _altitudeType;

        /// <summary>
        /// Type from ADSB_ALTITUDE_TYPE enum
        /// </summary>
        public Mav2CommonEnum.AdsbAltitudeType AltitudeType
        {
            get { return _altitudeType; }
            set { _altitudeType = value; }
        }
        private char[] _callsign;

        /// <summary>
        /// The callsign, 8+null
        /// </summary>
        public char[] Callsign
        {
            get { return _callsign; }
            set { _callsign = value; }
        }
        /// <summary>
        /// Obtain the max count of the items in array field: callsign 
        /// </summary>
        /// <returns>The count of the array or 1 if this field is not an array type</returns>
        public byte GetCallsignMaxItemsCount()
        {
            // Eight characters plus a terminating null. Deserialize and Serialize use a literal 9
            // rather than calling this method.
            return 9;
        }
        private Mav2CommonEnum.AdsbEmitterType _emitterType;

        /// <summary>
        /// ADSB emitter type. As defined by ADSB_EMITTER_TYPE in mavlink/include/mavlink/v2.0/common/common.h
        /// </summary>
        public Mav2CommonEnum.AdsbEmitterType EmitterType
        {
            get { return _emitterType; }
            set { _emitterType = value; }
        }
        private byte _tslc;

        /// <summary>
        /// Time since last communication in seconds
        /// </summary>
        public byte Tslc
        {
            get { return _tslc; }
            set { _tslc = value; }
        }
        /// <summary>
        /// Max Size of byte that this payload could have
        /// </summary>
        /// <returns>The size</returns>
        public byte GetMaxByteSize()
        {
            // Four 4-byte fields (16), five 2-byte fields (10), altitude type (1), callsign (9),
            // emitter type (1) and tslc (1) add up to 38.
            return 38;
        }

        /// <summary>
        /// De-Serialize the payload instance from the given inputted bytes
        /// </summary>
        /// <param name="buffer">The bytes buffer of this instance</param>
        /// <param name="offset">The start offset that this parse should start</param>
        /// <param name="payloadSize">The size of payload</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // Shorter payloads are zero-padded to 38 bytes, so trailing fields missing from the
            // input read as zero.
            if (payloadSize < GetMaxByteSize() || buffer.Length - offset < GetMaxByteSize())
            {
                byte[] newBuffer = new byte[GetMaxByteSize()];
                System.Array.Copy(buffer, offset, newBuffer, 0, payloadSize);
                byteObj = new ByteData(newBuffer);
            }
            else
                len = offset;

            // Fields are in wire order, widest first. The 32-bit fields occupy bytes 0-15, the
            // 16-bit fields 16-25, altitude type 26, callsign 27-35, emitter type 36 and tslc 37.
            _icaoAddress = (uint)byteObj.GetUInt32(len);
            len += sizeof(uint);
            // Degrees times 1E7, so 47.3977419 degrees is 473977419. Altitude is in millimetres,
            // so 1500 m is 1500000. Heading is in centidegrees, so 90 degrees is 9000.
            _lat = (int)byteObj.GetInt32(len);
            len += sizeof(int);
            _lon = (int)byteObj.GetInt32(len);
            len += sizeof(int);
            _altitude = (int)byteObj.GetInt32(len);
            len += sizeof(int);
            _heading = (ushort)byteObj.GetUInt16(len);
            len += sizeof(ushort);
            _horVelocity = (ushort)byteObj.GetUInt16(len);
            len += sizeof(ushort);
            _verVelocity = (short)byteObj.GetInt16(len);
            len += sizeof(short);
            _flags = (Mav2CommonEnum.AdsbFlags)byteObj.GetUInt16(len);
            len += sizeof(ushort);
            _squawk = (ushort)byteObj.GetUInt16(len);
            len += sizeof(ushort);
            _altitudeType = (Mav2CommonEnum.AdsbAltitudeType)byteObj.GetByte(len);
            len += sizeof(byte);
            // Each call replaces the callsign with a fresh 9-element array, and each character
            // takes one byte on the wire.
            _callsign = new char[9];
            for (var i = 0; i < 9; i++)
            {
                _callsign[i] = byteObj.GetChar(len);
                len += sizeof(byte);
            }
            _emitterType = (Mav2CommonEnum.AdsbEmitterType)byteObj.GetByte(len);
            len += sizeof(byte);
            _tslc = (byte)byteObj.GetByte(len);
            len += sizeof(byte);

        }

        /// <summary>
        /// Serialize the payload instance into the buffer, given from the start index
        /// </summary>
        /// <param name="buffer">The target buffer</param>
        /// <param name="index">The start index to write</param>
        /// <returns>Actual written bytes size</returns>
        public int Serialize(byte[] buffer, int index)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // Offsets are implicit, so this order must match Deserialize exactly.
            byteObj.WriteUInt32(index + len, _icaoAddress);
            len += sizeof(uint);
            byteObj.WriteInt32(index + len, _lat);
            len += sizeof(int);
            byteObj.WriteInt32(index + len, _lon);
            len += sizeof(int);
            byteObj.WriteInt32(index + len, _altitude);
            len += sizeof(int);
            byteObj.WriteUInt16(index + len, (ushort)_heading);
            len += sizeof(ushort);
            byteObj.WriteUInt16(index + len, (ushort)_horVelocity);
            len += sizeof(ushort);
            byteObj.WriteInt16(index + len, (short)_verVelocity);
            len += sizeof(short);
            byteObj.WriteUInt16(index + len, (ushort)_flags);
            len += sizeof(ushort);
            byteObj.WriteUInt16(index + len, (ushort)_squawk);
            len += sizeof(ushort);
            byteObj.WriteByte(index + len, (byte)_altitudeType);
            len += sizeof(byte);
            // Callsign must be non-null with at least 9 items, or this loop throws. Items beyond
            // the ninth are not written.
            for (var i = 0; i < 9; i++)
            {
                byteObj.WriteChar(index + len, (char)_callsign[i]);
                len += sizeof(byte);
            }
            byteObj.WriteByte(index + len, (byte)_emitterType);
            len += sizeof(byte);
            byteObj.WriteByte(index + len, (byte)_tslc);
            len += sizeof(byte);

            return len;
        }
    }
}
