using Component.Share;

namespace HILSim
{
    /// <summary>
    /// Process-wide settings are kept in static fields. Until they are assigned, the strings are
    /// null and the numbers are zero.
    /// </summary>
    internal static class SimSetting
    {
        static string _hilComDesc;
        static string _aeroSimComDesc;
        static string _xPlaneComDesc;
        static string _jsbSimComDesc;
        static string _fgComDesc;
        static int _simType;
        static double _homeLng;
        static double _homeLat;
        static double _homeAlt;

        internal static int SimType
        {
            get => _simType;
            set => _simType = value;
        }

        internal static string HilComDesc
        {
            get => _hilComDesc;
            set => _hilComDesc = value;
        }

        internal static string AeroSimComDesc
        {
            get => _aeroSimComDesc;
            set => _aeroSimComDesc = value;
        }

        internal static string XPlaneComDesc
        {
            get => _xPlaneComDesc;
            set => _xPlaneComDesc = value;
        }

        internal static string JsbSimComDesc
        {
            get => _jsbSimComDesc;
            set => _jsbSimComDesc = value;
        }

        internal static string FgComDesc
        {
            get => _fgComDesc;
            set => _fgComDesc = value;
        }

        /// <summary>
        /// These home values are separate from the HomeLat and HomeLng fields of each SimData
        /// instance. Setting them here does not change any SimData object.
        /// </summary>
        internal static double HomeLng
        {
            get => _homeLng;
            set => _homeLng = value;
        }

        internal static double HomeLat
        {
            get => _homeLat;
            set => _homeLat = value;
        }

        internal static double HomeAlt
        {
            get => _homeAlt;
            set => _homeAlt = value;
        }

        internal static void Load()
        { }

        private static void SetDefault()
        {
        }

        internal static void Save()
        { }
    }
}
