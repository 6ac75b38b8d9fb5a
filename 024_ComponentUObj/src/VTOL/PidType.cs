/*
 * Named indices for the flight-control PID loops, with a name table for the loops that have a
 * slot. The non-negative constants 0 to 13 index _names in the same order, while the negative
 * constants fall outside the table.
 */
namespace Component.UObj.VTOL
{

    /////////////////////////////////////////////////////////////////////
    // PID controller indices and names
    /////////////////////////////////////////////////////////////////////
    public static class PidType
    {
        public static string[] PidNames
        {
            get
            {
               // Returns the shared array itself, so writing an element through it changes what
               // PidDesc returns.
               return _names;
            }
        }
        public static string PidDesc(int pidIndex)
        {
            // Only 0 to 13 are valid here; a negative constant such as PID_THR_FIXED throws
            // IndexOutOfRangeException.
            return PidNames[pidIndex];
        }

        public const int PID_FW_AIL_FROM_ROLL       = 0;
        public const int PID_FW_AIL_FROM_ROLL_RATE  = 1;
        public const int PID_MC_AIL_FROM_ROLL_RATE  = 2;

        public const int PID_FW_ELE_FROM_PITCH      = 3;
        public const int PID_FW_ELE_FROM_PITCH_RATE = 4;
        public const int PID_MC_ELE_FROM_PITCH_RATE = 5;

        public const int PID_FW_RUD_FROM_YAW_RATE   = 6;
        public const int PID_MC_RUD_FROM_YAW_RATE   = 7;
        public const int PID_THR_FIXED              = -1;
        public const int PID_THR_CALC               = -2;
        public const int PID_MC_THR_FROM_ACCEL_Z    = 8;

        // auto coordination of turns
        public const int PID_FW_YAWRATE_FROM_PILOT  = -3;
        public const int PID_FW_YAWRATE_FROM_YAWERR = 9;
        public const int PID_FW_YAWRATE_FROM_YACC   = 10;
        public const int PID_ROLL_CALC  = -4;
        public const int PID_PITCH_CALC = -5;
        public const int PID_MC_ACCEL_FROM_VEL_X = 11;
        public const int PID_MC_ACCEL_FROM_VEL_Y = 12;
        public const int PID_MC_ACCEL_FROM_VEL_Z = 13;

        /// <summary>
        /// Order must follow the constant values: entry 8 is PID_MC_THR_FROM_ACCEL_Z because that
        /// constant is 8.
        /// </summary>
        private static string[] _names = new string[] {
            "PID_FW_AIL_FROM_ROLL",
            "PID_FW_AIL_FROM_ROLL_RATE",
            "PID_MC_AIL_FROM_ROLL_RATE", 
            "PID_FW_ELE_FROM_PITCH",
            "PID_FW_ELE_FROM_PITCH_RATE",
            "PID_MC_ELE_FROM_PITCH_RATE",
            "PID_FW_RUD_FROM_YAW_RATE",
            "PID_MC_RUD_FROM_YAW_RATE",
            "PID_MC_THR_FROM_ACCEL_Z",
            "PID_FW_YAWRATE_FROM_YAWERR",
            "PID_FW_YAWRATE_FROM_YACC",
            "PID_MC_ACCEL_FROM_VEL_X",
            "PID_MC_ACCEL_FROM_VEL_Y",
            "PID_MC_ACCEL_FROM_VEL_Z"
        };
    }
}
