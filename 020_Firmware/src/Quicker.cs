using System;

namespace Firmware
{
    /// <summary>
    /// Paths the program works in.
    /// </summary>
    public static class Quicker
    {
        /// <summary>
        /// The program's folder, with its trailing separator, where the firmware image lies.
        /// </summary>
        public static string BaseDir => AppDomain.CurrentDomain.BaseDirectory;
    }
}
