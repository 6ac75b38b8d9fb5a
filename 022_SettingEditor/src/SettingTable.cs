/*
 * Turns a setting category and a code into display text by looking up that category's name array
 * and indexing it by the code.
 */
using System.Collections.Generic;

namespace SettingEditor
{
    /// <summary>
    /// Display names of setting codes, by category and code (the order of the code's enum).
    /// </summary>
    public static class SettingTable
    {
        /// <summary>
        /// These are the keys of Names. Each code is a position in its array, e.g. CateDataBit with
        /// code 3 gives "8".
        /// </summary>
        public const int CateGPSBaud = 0;
        public const int CateParityType = 1;
        public const int CateDataBit = 2;
        public const int CateStopBit = 3;
        public const int CateGPSType = 4;

        private static readonly Dictionary<int, string[]> Names = new Dictionary<int, string[]>
        {
            { CateGPSBaud, new[] { "9600", "19200", "38400", "57600", "115200", "230400", "460800", "921600" } },
            { CateParityType, new[] { "None", "Odd", "Even", "Mark", "Space" } },
            { CateDataBit, new[] { "5", "6", "7", "8" } },
            { CateStopBit, new[] { "1", "2" } },
            { CateGPSType, new[] { "VAL", "UBLOX", "NMEA", "NOVATEL" } }
        };

        /// <summary>
        /// An unknown category throws KeyNotFoundException. A code past the end of its array throws
        /// IndexOutOfRangeException, e.g. CateStopBit with 2.
        /// </summary>
        public static string GetName(int category, int value) => Names[category][value];
    }
}
