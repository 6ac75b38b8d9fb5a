/*
 * Defines named indices for seven PID loops together with their display names, and an admin
 * subclass that adds nothing beyond calling its base constructor.
 */
namespace Component.UObj.COPTER
{
    public static class PidType
    {
        public const int PID_AIL_FROM_ROLL_RATE = 0;
        public const int PID_ELE_FROM_PITCH_RATE = 1;
        public const int PID_RUD_FROM_YAW_RATE = 2;
        public const int PID_THR_FROM_ACCEL_Z = 3;
        public const int PID_ACCEL_FROM_VEL_X = 4;
        public const int PID_ACCEL_FROM_VEL_Y = 5;
        public const int PID_ACCEL_FROM_VEL_Z = 6;

        /// <summary>
        /// The entries are in the same order as the constants above, so each constant is the index
        /// of its own name.
        /// </summary>
        private static string[] _names = { "AIL_FROM_ROLL", 
                                           "ELE_FROM_PITCH", 
                                           "RUD_FROM_YAW", 
                                           "THR_FROM_ACC_Z",
                                           "ACC_FROM_VEL_X",
                                           "ACC_FROM_VEL_Y",
                                           "ACC_FROM_VEL_Z"};

        public static string[] PidNames
        {
            get
            {
                return _names;
            }
        }

        /// <summary>
        /// Looks the name up by array index, so any value outside 0 to 6 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string PidDesc(int pidIndex)
        {
            return _names[pidIndex];
        }
    }

    public class UObjAdminEx : UObjAdmin
    {
        public UObjAdminEx(bool onlySetting)
            : base(onlySetting)
        {
        }
    }
}
