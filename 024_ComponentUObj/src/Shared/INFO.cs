namespace Component.Shared
{
    /// <summary>
    /// Object ids, object sizes and member ids of the board objects (ADC, IMU board, LED, licence,
    /// unique id, user telemetry). Member ids follow the field order of each MemberVar.
    /// </summary>
    public static class INFO
    {
        /// <summary>
        /// Returned by GetValue for a member that does not exist.
        /// </summary>
        public const int NON_EXIST = 0;
        public const int TYPE_1BYTE = 1;
        public const int TYPE_2BYTE = 2;
        public const int TYPE_4BYTE = 4;

        public enum ID : ushort
        {
            OBJID_ADC_CALIB = 0x40,
            OBJID_IMU_BOARD = 0x41,
            OBJID_EMITTER = 0x42,
            OBJID_LICENSE = 0x43,
            OBJID_UNIQUE_ID = 0x44,
            OBJID_USR_TLM = 0x45
        }

        public static class Size
        {
            public const int ADC_CALIB_OBJ = 16;
            public const int COLOR_LED_OBJ = 4;
            public const int LICENSE_OBJ = 16;
            public const int UNIQUE_ID_OBJ = 16;
            public const int USR_TLM_OBJ = 32;
        }

        public enum AdcCalib : byte { Ch0, Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7 }

        public enum IMU_BOARD : byte { RotateRoll, RotatePitch, RotateYaw, OffsetX, OffsetY, OffsetZ }

        /// <summary>
        /// Mode, then the two colour bytes (each set by one of two names) and the brightness.
        /// </summary>
        public enum ColorLed : byte { M, R, B, Bh, G, W }

        public enum LICENSE_ID : byte { d1, d2, d3, d4 }

        public enum UniqueID : byte { D1, D2, D3, D4 }

        public enum UsrTlm : byte { Id1, Id2, Id3, Id4, Id5, Id6, Id7, Id8 }
    }
}
