using System;
using System.IO;
using HostShare.Service;

namespace Planner
{
    /// <summary>
    /// Writes an exception that reached the dispatcher to Crash/yyyyMMdd_HHmmss.txt beside the
    /// program, and to the log.
    /// </summary>
    public static class CrashHandle
    {
        public static void SavaDataToFile(Exception ex)
        {
            LogHelper.WriteLog(LogHelper.LogType.Fatal, "未处理的异常", ex);
            var dir = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Crash"));
            File.WriteAllText(Path.Combine(dir.FullName, DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt"), ex.ToString());
        }
    }
}
