namespace CameraControl
{
    /// <summary>
    /// Compact telemetry payload. Every field uses the narrowest integer type its value fits.
    /// Callers must range-check before assigning, because C# narrowing casts wrap silently in an
    /// unchecked context.
    /// </summary>
    public class HighLatencyPayload : IPayload
    {
        private uint customMode;
        /// <summary>
        /// Position is held as 32-bit integers rather than floating point, so fractional degrees
        /// must be scaled to an integer before they are stored.
        /// </summary>
        private int latitude;
        private int longitude;
        private short roll;
        private short pitch;
        /// <summary>
        /// Heading is unsigned but HeadingSp is signed. Copying one to the other needs a cast, and
        /// values above 32767 do not fit HeadingSp.
        /// </summary>
        private ushort heading;
        private short headingSp;
        /// <summary>
        /// Both altitudes are 16-bit signed, limited to -32768..32767.
        /// </summary>
        private short altitudeAmsl;
        private short altitudeSp;
        private ushort wpDistance;
        /// <summary>
        /// Enum fields start at the member with value 0 until they are assigned.
        /// </summary>
        private Mav2CommonEnum.MavModeFlag baseMode;
        private Mav2CommonEnum.MavLandedState landedState;
        /// <summary>
        /// Throttle and climb rate are signed bytes (-128..127). Airspeeds and groundspeed are
        /// unsigned bytes (0..255).
        /// </summary>
        private sbyte throttle;
        private byte airspeed;
        private byte airspeedSp;
        private byte groundspeed;
        private sbyte climbRate;
        private byte gpsNsat;
        private Mav2CommonEnum.GpsFixType gpsFixType;
        /// <summary>
        /// Unsigned byte, so 0..255 with no negative value.
        /// </summary>
        private byte batteryRemaining;
        /// <summary>
        /// Both temperatures are signed bytes, so -128..127.
        /// </summary>
        private sbyte temperature;
        private sbyte temperatureAir;
        private byte failsafe;
        private byte wpNum;

        /// <summary>
        /// The size is returned as a byte, which caps the payload at 255 bytes.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 0;
        }

        /// <summary>
        /// Offset and payloadSize let the payload be read in place from a larger frame buffer
        /// without copying.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        public int Serialize(byte[] buffer, int index)
        {
            return 0;
        }

        public uint CustomMode
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public int Latitude
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public int Longitude
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public short Roll
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public short Pitch
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Heading
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public short HeadingSp
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public short AltitudeAmsl
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public short AltitudeSp
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort WpDistance
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public Mav2CommonEnum.MavModeFlag BaseMode
        {
            get
            {
                return default(Mav2CommonEnum.MavModeFlag);
            }

            set
            {
            }
        }

        public Mav2CommonEnum.MavLandedState LandedState
        {
            get
            {
                return default(Mav2CommonEnum.MavLandedState);
            }

            set
            {
            }
        }

        public sbyte Throttle
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte Airspeed
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte AirspeedSp
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte Groundspeed
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public sbyte ClimbRate
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte GpsNsat
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public Mav2CommonEnum.GpsFixType GpsFixType
        {
            get
            {
                return default(Mav2CommonEnum.GpsFixType);
            }

            set
            {
            }
        }

        public byte BatteryRemaining
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public sbyte Temperature
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public sbyte TemperatureAir
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte Failsafe
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte WpNum
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }
    }
}
