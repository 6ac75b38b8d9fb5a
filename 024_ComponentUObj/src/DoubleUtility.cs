using System.Globalization;

namespace Component.UObj
{
    public static class DoubleUtility
    {
        /// <summary>
        /// Culture-independent text of a double, with "." as the decimal point.
        /// </summary>
        public static string ToString(double val)
        {
            return val.ToString(CultureInfo.InvariantCulture);
        }
    }
}
