/*
 * Holds one 40-byte telemetry record and copies it to and from a byte array at a caller-chosen
 * position. Deserialize reads each field from a fixed offset, and Serialize writes the same fields
 * to the same offsets, so a value written by one is read back unchanged by the other. Multi-byte
 * fields go through BitConverter, which uses the host byte order. The byte layout therefore
 * matches MAVLink's little-endian wire format only when BitConverter.IsLittleEndian is true. The
 * properties are plain accessors with no range checks, so whatever is set is written out as-is.
 */
namespace CameraControl
{
    public class HighLatencyPayload : IPayload
    {
        /// <summary>
        /// Fields follow the wire layout: three 4-byte values, seven 2-byte values, then fourteen
        /// single bytes. This puts every multi-byte field at an offset that is a multiple of its
        /// own size, and the sizes add to 12 + 14 + 14 = 40.
        /// </summary>
        private uint customMode;
        private int latitude;
        private int longitude;
        private short roll;
        private short pitch;
        private ushort heading;
        private short headingSp;
        private short altitudeAmsl;
        private short altitudeSp;
        private ushort wpDistance;
        /// <summary>
        /// The three enum fields each take one byte on the wire, so their numeric values must fit
        /// in 0..255 to survive Serialize.
        /// </summary>
        private Mav2CommonEnum.MavModeFlag baseMode;
        private Mav2CommonEnum.MavLandedState landedState;
        private sbyte throttle;
        private byte airspeed;
        private byte airspeedSp;
        private byte groundspeed;
        private sbyte climbRate;
        private byte gpsNsat;
        private Mav2CommonEnum.GpsFixType gpsFixType;
        private byte batteryRemaining;
        private sbyte temperature;
        private sbyte temperatureAir;
        private byte failsafe;
        private byte wpNum;

        /// <summary>
        /// Must stay equal to the value Serialize returns and to one past the last offset, 39, that
        /// Deserialize and Serialize touch.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 40;
        }

        /// <summary>
        /// Reads bytes offset through offset + 39, so the buffer must reach that far. A shorter
        /// buffer makes BitConverter throw ArgumentException or makes the indexing throw
        /// IndexOutOfRangeException, and fields assigned before the failure keep their new values.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // With a little-endian host, the bytes 01 00 00 00 at offset give customMode = 1.
            this.customMode = System.BitConverter.ToUInt32(buffer, offset);
            this.latitude = System.BitConverter.ToInt32(buffer, offset + 4);
            this.longitude = System.BitConverter.ToInt32(buffer, offset + 8);
            this.roll = System.BitConverter.ToInt16(buffer, offset + 12);
            this.pitch = System.BitConverter.ToInt16(buffer, offset + 14);
            this.heading = System.BitConverter.ToUInt16(buffer, offset + 16);
            this.headingSp = System.BitConverter.ToInt16(buffer, offset + 18);
            this.altitudeAmsl = System.BitConverter.ToInt16(buffer, offset + 20);
            this.altitudeSp = System.BitConverter.ToInt16(buffer, offset + 22);
            this.wpDistance = System.BitConverter.ToUInt16(buffer, offset + 24);
            // The cast from byte to enum does not validate, so a byte with no named member is kept
            // as that raw number.
            this.baseMode = (Mav2CommonEnum.MavModeFlag)buffer[offset + 26];
            this.landedState = (Mav2CommonEnum.MavLandedState)buffer[offset + 27];
            // The cast reinterprets the bits, so a byte of 0xFF becomes -1 and 0x80 becomes -128.
            this.throttle = (sbyte)buffer[offset + 28];
            this.airspeed = buffer[offset + 29];
            this.airspeedSp = buffer[offset + 30];
            this.groundspeed = buffer[offset + 31];
            this.climbRate = (sbyte)buffer[offset + 32];
            this.gpsNsat = buffer[offset + 33];
            this.gpsFixType = (Mav2CommonEnum.GpsFixType)buffer[offset + 34];
            this.batteryRemaining = buffer[offset + 35];
            this.temperature = (sbyte)buffer[offset + 36];
            this.temperatureAir = (sbyte)buffer[offset + 37];
            this.failsafe = buffer[offset + 38];
            this.wpNum = buffer[offset + 39];
        }

        /// <summary>
        /// Writes the same 40-byte layout starting at index and returns how many bytes were
        /// written, so the caller can advance its write position by the result.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            // GetBytes builds a new small array for each field, and CopyTo throws
            // ArgumentException if fewer bytes remain in the buffer than that array holds.
            System.BitConverter.GetBytes(this.customMode).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this.latitude).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this.longitude).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this.roll).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this.pitch).CopyTo(buffer, index + 14);
            System.BitConverter.GetBytes(this.heading).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this.headingSp).CopyTo(buffer, index + 18);
            System.BitConverter.GetBytes(this.altitudeAmsl).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this.altitudeSp).CopyTo(buffer, index + 22);
            System.BitConverter.GetBytes(this.wpDistance).CopyTo(buffer, index + 24);
            // Enum values are narrowed to one byte, so a value above 255 would keep only its low 8
            // bits.
            buffer[index + 26] = (byte)this.baseMode;
            buffer[index + 27] = (byte)this.landedState;
            // The inverse of the cast in Deserialize: -1 is written as 255 and read back as -1, so
            // signed values round-trip.
            buffer[index + 28] = (byte)this.throttle;
            buffer[index + 29] = this.airspeed;
            buffer[index + 30] = this.airspeedSp;
            buffer[index + 31] = this.groundspeed;
            buffer[index + 32] = (byte)this.climbRate;
            buffer[index + 33] = this.gpsNsat;
            buffer[index + 34] = (byte)this.gpsFixType;
            buffer[index + 35] = this.batteryRemaining;
            buffer[index + 36] = (byte)this.temperature;
            buffer[index + 37] = (byte)this.temperatureAir;
            buffer[index + 38] = this.failsafe;
            buffer[index + 39] = this.wpNum;
            // The same count as GetMaxByteSize; the record is fixed-size, so the result never
            // depends on field values.
            return 40;
        }

        /// <summary>
        /// Setting a property changes only the stored field, and nothing reaches the buffer until
        /// Serialize is called.
        /// </summary>
        public uint CustomMode
        {
            get
            {
                return this.customMode;
            }

            set
            {
                this.customMode = value;
            }
        }

        /// <summary>
        /// Stored as a whole number and written as 4 bytes at offset 4; Longitude follows at offset
        /// 8.
        /// </summary>
        public int Latitude
        {
            get
            {
                return this.latitude;
            }

            set
            {
                this.latitude = value;
            }
        }

        public int Longitude
        {
            get
            {
                return this.longitude;
            }

            set
            {
                this.longitude = value;
            }
        }

        /// <summary>
        /// Roll, Pitch, HeadingSp, AltitudeAmsl and AltitudeSp are signed 16-bit values, so they
        /// range from -32768 to 32767 on the wire.
        /// </summary>
        public short Roll
        {
            get
            {
                return this.roll;
            }

            set
            {
                this.roll = value;
            }
        }

        public short Pitch
        {
            get
            {
                return this.pitch;
            }

            set
            {
                this.pitch = value;
            }
        }

        /// <summary>
        /// Heading and WpDistance are unsigned 16-bit values, ranging from 0 to 65535, at offsets
        /// 16 and 24.
        /// </summary>
        public ushort Heading
        {
            get
            {
                return this.heading;
            }

            set
            {
                this.heading = value;
            }
        }

        public short HeadingSp
        {
            get
            {
                return this.headingSp;
            }

            set
            {
                this.headingSp = value;
            }
        }

        public short AltitudeAmsl
        {
            get
            {
                return this.altitudeAmsl;
            }

            set
            {
                this.altitudeAmsl = value;
            }
        }

        public short AltitudeSp
        {
            get
            {
                return this.altitudeSp;
            }

            set
            {
                this.altitudeSp = value;
            }
        }

        public ushort WpDistance
        {
            get
            {
                return this.wpDistance;
            }

            set
            {
                this.wpDistance = value;
            }
        }

        public Mav2CommonEnum.MavModeFlag BaseMode
        {
            get
            {
                return this.baseMode;
            }

            set
            {
                this.baseMode = value;
            }
        }

        public Mav2CommonEnum.MavLandedState LandedState
        {
            get
            {
                return this.landedState;
            }

            set
            {
                this.landedState = value;
            }
        }

        /// <summary>
        /// Throttle, ClimbRate, Temperature and TemperatureAir are signed single bytes, ranging
        /// from -128 to 127.
        /// </summary>
        public sbyte Throttle
        {
            get
            {
                return this.throttle;
            }

            set
            {
                this.throttle = value;
            }
        }

        /// <summary>
        /// Airspeed, AirspeedSp and Groundspeed are unsigned single bytes at offsets 29, 30 and 31.
        /// </summary>
        public byte Airspeed
        {
            get
            {
                return this.airspeed;
            }

            set
            {
                this.airspeed = value;
            }
        }

        public byte AirspeedSp
        {
            get
            {
                return this.airspeedSp;
            }

            set
            {
                this.airspeedSp = value;
            }
        }

        public byte Groundspeed
        {
            get
            {
                return this.groundspeed;
            }

            set
            {
                this.groundspeed = value;
            }
        }

        public sbyte ClimbRate
        {
            get
            {
                return this.climbRate;
            }

            set
            {
                this.climbRate = value;
            }
        }

        public byte GpsNsat
        {
            get
            {
                return this.gpsNsat;
            }

            set
            {
                this.gpsNsat = value;
            }
        }

        public Mav2CommonEnum.GpsFixType GpsFixType
        {
            get
            {
                return this.gpsFixType;
            }

            set
            {
                this.gpsFixType = value;
            }
        }

        /// <summary>
        /// Stored as an unsigned byte at offset 35, so any value from 0 to 255 is accepted and
        /// written unchanged.
        /// </summary>
        public byte BatteryRemaining
        {
            get
            {
                return this.batteryRemaining;
            }

            set
            {
                this.batteryRemaining = value;
            }
        }

        public sbyte Temperature
        {
            get
            {
                return this.temperature;
            }

            set
            {
                this.temperature = value;
            }
        }

        public sbyte TemperatureAir
        {
            get
            {
                return this.temperatureAir;
            }

            set
            {
                this.temperatureAir = value;
            }
        }

        /// <summary>
        /// Kept as a raw byte at offset 38, and no bit meanings are decoded here.
        /// </summary>
        public byte Failsafe
        {
            get
            {
                return this.failsafe;
            }

            set
            {
                this.failsafe = value;
            }
        }

        /// <summary>
        /// Occupies offset 39, the last byte of the 40-byte record.
        /// </summary>
        public byte WpNum
        {
            get
            {
                return this.wpNum;
            }

            set
            {
                this.wpNum = value;
            }
        }
    }
}
