using System.Xml;
using Component.UObj;

namespace Global
{
    public static class XsscExtension
    {
        /// <summary>
        /// The attribute's text, or null when the attribute is missing.
        /// </summary>
        public static string _G_Value(this XmlAttribute attr)
        {
            return attr?.Value;
        }

        /// <summary>
        /// The value as text; NaN and infinities, which no member can hold, show as "ERROR".
        /// </summary>
        public static string VALUE_2_ERROR(this double val)
        {
            return double.IsNaN(val) || double.IsInfinity(val) ? "ERROR" : DoubleUtility.ToString(val);
        }
    }
}
