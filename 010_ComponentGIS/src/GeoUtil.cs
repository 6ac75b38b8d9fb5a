using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Component.GIS
{
    public static class GeoUtil
    {
        /// <summary>
        /// Unset fields and default(AbsPosFormat) yield Degree, the zero member.
        /// </summary>
        public enum AbsPosFormat
        {
            Degree,
            DegMin,
            DegMinSec,
            DecimalDegrees
        }

        /// <summary>
        /// Degree text to degrees: "116.4", "116.4°E", "116°24.0'E" or "116°24'00.00\"E". The
        /// numbers are degrees, minutes and seconds in turn; a '-', S or W makes it negative.
        /// </summary>
        public static double FromDegreeTo(string text)
        {
            double value = 0, unit = 1;
            foreach (Match m in Regex.Matches(text, @"\d+(\.\d+)?"))
            {
                value += double.Parse(m.Value, CultureInfo.InvariantCulture) / unit;
                unit *= 60;
            }
            return Regex.IsMatch(text, "[-SsWw]") ? -value : value;
        }

        /// <summary>
        /// Degrees to text. DecimalDegrees is the signed number; the other formats write the
        /// magnitude with the hemisphere letter (E/W when isLng, else N/S).
        /// </summary>
        public static string ToDegree(double value, AbsPosFormat fmt, bool isLng)
        {
            var ci = CultureInfo.InvariantCulture;
            if (fmt == AbsPosFormat.DecimalDegrees)
                return value.ToString("0.0######", ci);
            string hemi = isLng ? (value < 0 ? "W" : "E") : (value < 0 ? "S" : "N");
            double abs = Math.Abs(value);
            switch (fmt)
            {
                case AbsPosFormat.DegMin:
                    // Rounded to the printed digits first, so 59.99995' never shows as 60'.
                    double mins = Math.Round(abs * 60, 4);
                    return string.Format(ci, "{0}°{1:00.0000}'{2}", Math.Floor(mins / 60), mins % 60, hemi);
                case AbsPosFormat.DegMinSec:
                    double secs = Math.Round(abs * 3600, 2);
                    return string.Format(ci, "{0}°{1:00}'{2:00.00}\"{3}", Math.Floor(secs / 3600), Math.Floor(secs % 3600 / 60), secs % 60, hemi);
                default:
                    return abs.ToString("0.0######", ci) + "°" + hemi;
            }
        }

        /// <summary>Number text (invariant culture) or a boxed number to double.</summary>
        public static double ToDouble(this object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
