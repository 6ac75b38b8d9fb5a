/*
 * Holds the HIL simulator settings in static fields behind pass-through properties and persists
 * them to a plain text file. Load resets every field to its default and then overrides only the
 * keys found in the file. Save writes all nine keys back. The file keys are the property names
 * taken through nameof, so renaming a property changes its key, and values saved under the old
 * name are then ignored on Load.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Component.Share;

namespace HILSim
{
    internal static class SimSetting
    {
        /// <summary>
        /// These static fields are shared across the whole process.
        /// </summary>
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

        /// <summary>
        /// The settings file beside the program: one "Name=Value" line per setting.
        /// </summary>
        internal static string FileName => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HILSim.cfg");

        /// <summary>
        /// Reads the settings file; without one, every setting takes its default.
        /// </summary>
        internal static void Load()
        {
            // Defaults go first so that missing keys, or a missing file, never leave values from
            // an earlier Load.
            SetDefault();
            if (!File.Exists(FileName)) return;
            // The split stops at the first '=', so a value may itself contain '='. Lines without
            // '=' are dropped. Keys are trimmed and case-sensitive. Two lines whose keys match
            // after trimming make ToDictionary throw. For example, "HomeLat = 37.5" becomes the
            // key "HomeLat" with the value "37.5".
            var values = File.ReadAllLines(FileName).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            string v;
            // A malformed number throws here. Fields read before it keep their file values, and
            // fields after it keep their defaults.
            if (values.TryGetValue(nameof(SimType), out v)) _simType = int.Parse(v, CultureInfo.InvariantCulture);
            if (values.TryGetValue(nameof(HilComDesc), out v)) _hilComDesc = v;
            if (values.TryGetValue(nameof(AeroSimComDesc), out v)) _aeroSimComDesc = v;
            if (values.TryGetValue(nameof(XPlaneComDesc), out v)) _xPlaneComDesc = v;
            if (values.TryGetValue(nameof(JsbSimComDesc), out v)) _jsbSimComDesc = v;
            if (values.TryGetValue(nameof(FgComDesc), out v)) _fgComDesc = v;
            // Invariant culture keeps '.' as the decimal point, matching what Save writes.
            if (values.TryGetValue(nameof(HomeLng), out v)) _homeLng = double.Parse(v, CultureInfo.InvariantCulture);
            if (values.TryGetValue(nameof(HomeLat), out v)) _homeLat = double.Parse(v, CultureInfo.InvariantCulture);
            if (values.TryGetValue(nameof(HomeAlt), out v)) _homeAlt = double.Parse(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// AeroSIM-RC's plug-in on this machine (UDP, it sends to port 9001 and listens on 9002).
        /// </summary>
        private static void SetDefault()
        {
            _simType = 0;
            _hilComDesc = "";
            _aeroSimComDesc = "13;127.0.0.1;9002;127.0.0.1;9001;";
            _xPlaneComDesc = "";
            _jsbSimComDesc = "";
            _fgComDesc = "";
            // The chained assignment zeroes all three home coordinates.
            _homeLng = _homeLat = _homeAlt = 0;
        }

        internal static void Save()
        {
            // The "R" format writes doubles that parse back to exactly the same value.
            // WriteAllLines replaces the whole file, including any lines Load did not recognise.
            File.WriteAllLines(FileName, new[]
            {
                $"{nameof(SimType)}={_simType.ToString(CultureInfo.InvariantCulture)}",
                $"{nameof(HilComDesc)}={_hilComDesc}",
                $"{nameof(AeroSimComDesc)}={_aeroSimComDesc}",
                $"{nameof(XPlaneComDesc)}={_xPlaneComDesc}",
                $"{nameof(JsbSimComDesc)}={_jsbSimComDesc}",
                $"{nameof(FgComDesc)}={_fgComDesc}",
                $"{nameof(HomeLng)}={_homeLng.ToString("R", CultureInfo.InvariantCulture)}",
                $"{nameof(HomeLat)}={_homeLat.ToString("R", CultureInfo.InvariantCulture)}",
                $"{nameof(HomeAlt)}={_homeAlt.ToString("R", CultureInfo.InvariantCulture)}"
            });
        }
    }
}
