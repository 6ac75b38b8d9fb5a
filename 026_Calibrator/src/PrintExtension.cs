using System.Diagnostics;

namespace Calibrator
{
    internal static class PrintExtension
    {
        /// <summary>
        /// Writes the text to the trace log.
        /// </summary>
        public static void Print(this string text) => Trace.WriteLine(text);
    }
}
