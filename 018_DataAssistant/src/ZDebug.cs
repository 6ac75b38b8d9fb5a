using System;
using System.Diagnostics;

namespace DataAssistant
{
    /// <summary>
    /// Debug output of errors that are only shown briefly to the user.
    /// </summary>
    public static class ZDebug
    {
        public static void Print(Exception ex)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {ex}");
        }
    }
}
