using System;

namespace LogView
{
    /// <summary>
    /// Settings of the log time axis: the aligned steps of the visible range count from this time
    /// of day.
    /// </summary>
    public static class SystemParams
    {
        public static TimeSpan MLogTimeBase { get; set; } = TimeSpan.Zero;
    }
}
