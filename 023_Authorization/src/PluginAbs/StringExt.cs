/*
 * Parses text in the fixed form "yyyy-MM-dd HH:mm:ss", whatever the culture; text in any other
 * form throws FormatException.
 */
using System;
using System.Globalization;

namespace PluginAbs
{
    public static class StringExt
    {
        /// <summary>
        /// Reads "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static DateTime AsDateTime(this string text) =>
            DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
