using System.Globalization;

namespace Component.Mission.Cmd
{
    static class Helper
    {
        /// <summary>
        /// A whole number with thousands separators: 1200 gives "1,200".
        /// </summary>
        public static string FormatNumber(long number)
        {
            return number.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
