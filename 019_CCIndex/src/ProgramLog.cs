using System;
using System.IO;

namespace CCIndex
{
    /// <summary>
    /// The program's daily log, a text file per day in the Log folder beside the program.
    /// </summary>
    public static class ProgramLog
    {
        public static LogWriter Log { get; private set; }

        public static void OpenLog()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            Log = new LogWriter(folder);
        }

        public class LogWriter
        {
            private readonly string _mFolder;

            internal LogWriter(string folder)
            {
                _mFolder = folder;
            }

            public void Info(string text) => IndexFileDeal.SetLog(_mFolder, $"[INFO]{text}");

            public void Error(Exception ex) => IndexFileDeal.SetLog(_mFolder, $"[ERROR]{ex}");
        }
    }
}
