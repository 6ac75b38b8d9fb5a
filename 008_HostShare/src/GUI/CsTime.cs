/*
 * Converts Unix epoch milliseconds into local time; 0 gives the epoch's moment.
 */
using System;

namespace HostShare.GUI
{
    public static class CsTime
    {
        public static DateTime FromUtcMilliseconds(long ms)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
        }
    }
}
