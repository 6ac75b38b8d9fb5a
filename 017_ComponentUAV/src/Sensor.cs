namespace Component.UAV
{
    /// <summary>
    /// Codes of the sensor settings, as stored in their setting objects.
    /// </summary>
    public static class Sensor
    {
        public static class GPS
        {
            /// <summary>
            /// UObjGPSSetting.BaudRate.
            /// </summary>
            public enum BaudRate : byte
            {
                _9600 = 0,
                _19200 = 1,
                _38400 = 2,
                _57600 = 3,
                _115200 = 4,
                _230400 = 5,
                _460800 = 6,
                _921600 = 7
            }

            /// <summary>
            /// UObjGPSSetting.Type.
            /// </summary>
            public enum MODEL : byte
            {
                VAL = 0,
                UBLOX = 1,
                NMEA = 2,
                NOVATEL = 3
            }
        }
    }
}
