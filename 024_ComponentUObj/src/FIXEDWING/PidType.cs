/*
 * Gives each fixed-wing PID loop an integer id and maps those ids to text. Ids 0 to 6 double as
 * indexes into the lazily built PidNames table, which holds only the control surface each loop
 * drives. PidDesc turns any id, negative ones included, into a longer label that also names the
 * loop's input.
 */
using System.Diagnostics.CodeAnalysis;
namespace Component.UObj.FIXEDWING
{
    public static class PidType
    {
        /// <summary>
        /// Ids 0 to 6 are contiguous, so each one is also its own position in the PidNames array.
        /// </summary>
        public const int PID_AIL_FROM_ROLL = 0;
        public const int PID_AIL_FROM_ROLL_RATE = 1;
        public const int PID_ELE_FROM_PITCH = 2;
        public const int PID_ELE_FROM_PITCH_RATE = 3;
        public const int PID_RUD_FROM_YAW_RATE = 4;

        /// <summary>
        /// Negative ids sit outside the 0 to 6 range, so they have no PidNames entry and only
        /// PidDesc can describe them.
        /// </summary>
        public const int PID_YAWRATE_FROM_PILOT = -1;
        public const int PID_YAWRATE_FROM_ANGERR = 5;
        public const int PID_YAWRATE_FROM_YACC = 6;
        public const int PID_THR_FIXED = -2;

        public const int PID_THR_CALC = -3;
        public const int PID_ROLL_CALC = -4;
        public const int PID_PITCH_CALC = -5;

        private static string[] _names;
        /// <summary>
        /// Built on first read and reused after that. Indexing it with a negative id such as
        /// PID_THR_FIXED (-2) throws IndexOutOfRangeException.
        /// </summary>
        public static string[] PidNames
        {
            get
            {
                if (_names == null)
                {
                    // Seven slots, one per id from 0 to 6.
                    _names = new string[7];
                    _names[0] = "Aileron"; //PID_AIL_FROM_ROLL
                    _names[1] = "Aileron"; //PID_AIL_FROM_ROLL_RATE
                    _names[2] = "Elevator"; //PID_ELE_FROM_PITCH
                    _names[3] = "Elevator"; //PID_ELE_FROM_PITCH_RATE
                    _names[4] = "Rudder"; //PID_RUD_FROM_YAW_RATE
                    _names[5] = "Rudder"; //PID_YAWRATE_FROM_ANGERR
                    _names[6] = "Rudder"; //PID_YAWRATE_FROM_YACC
                }//end of if
                return _names;
            }//end of get
        }//end of property PidNames

        public static string PidDesc(int pidIndex)
        {
            switch (pidIndex)
            {
                case PID_AIL_FROM_ROLL:
                    return "Aileron, from Roll Angle";
                case PID_AIL_FROM_ROLL_RATE:
                    return "Aileron, from Roll Rate";
                case PID_ELE_FROM_PITCH:
                    return "Elevator, from Pitch Angle";
                case PID_ELE_FROM_PITCH_RATE:
                    return "Elevator, from Pitch Rate";
                case PID_RUD_FROM_YAW_RATE:
                    return "Rudder, from Yaw Rate";
                case PID_YAWRATE_FROM_PILOT:
                    return "Yaw Rate, from Pilot";
                case PID_YAWRATE_FROM_ANGERR:
                    return "Yaw Rate, from Angle Error";
                case PID_YAWRATE_FROM_YACC:
                    return "Yaw Rate, from Y Acceleration";
                case PID_THR_FIXED:
                    return "Throttle, Reserved";
                // PID_THR_CALC, PID_ROLL_CALC, PID_PITCH_CALC and any unlisted value all land here
                // and give Unknown.
                default:
                    return "Unknown";
            }//end of switch
        }//end of method PidDesc
    }//end of class PidType
}//end of namespace Component.UObj.FIXEDWING
