using System.Collections.Generic;

namespace Component.GND
{
    public static class Param
    {
        /// <summary>
        /// The waits (ms) a log download may take between its requests (LogMeta.Delayed).
        /// </summary>
        public static readonly List<int> DelayOf = new List<int> { 0, 20, 50, 100, 200 };
    }
}
