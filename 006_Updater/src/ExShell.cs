/*
 * Opens a console window for the process and writes timestamped, colored messages to it. Init must
 * run first, since every write method returns without output until it has, and DeInit frees the
 * console once. The Info, Warn and Error overloads without a color also pass the formatted text to
 * LogHelper, while the colored Info overload writes only to the console.
 */
using System;
using System.Runtime.InteropServices;

namespace Updater
{
    public static class ExShell
    {
        /// <summary>
        /// Set by Init and cleared by DeInit; it gates every write method and makes a second DeInit
        /// do nothing.
        /// </summary>
        private static bool _isValid;

        [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
        public static extern bool AllocConsole();

        [DllImport("kernel32.dll", EntryPoint = "FreeConsole")]
        public static extern bool FreeConsole();

        public static void Init()
        {
            AllocConsole();
            _isValid = true;
        }

        public static void DeInit()
        {
            if (!_isValid)
            {
                return;
            }

            _isValid = false;
            FreeConsole();
        }

        public static void Info(ConsoleColor color, string format, params object[] args)
        {
            if (!_isValid)
            {
                return;
            }

            Console.ForegroundColor = color;
            string text = string.Format(format, args);
            DateTimeOffset now = DateTimeOffset.Now;
            // Each line holds the local time in the current culture's long time pattern, a dash,
            // the millisecond part and then the text, e.g. a call at 14:05:09.042 with "Start"
            // prints [14:05:09]-42 Start.
            Console.WriteLine("[{0:T}]-{1} {2}", now, now.Millisecond, text);
        }

        public static void Info(string format, params object[] args)
        {
            if (!_isValid)
            {
                return;
            }

            Console.ForegroundColor = ConsoleColor.Gray;
            string text = string.Format(format, args);
            DateTimeOffset now = DateTimeOffset.Now;
            Console.WriteLine("[{0:T}]-{1} {2}", now, now.Millisecond, text);

            LogHelper.WriteLog(LogHelper.LogType.Info, text);
        }

        public static void Warn(string format, params object[] args)
        {
            if (!_isValid)
            {
                return;
            }

            Console.ForegroundColor = ConsoleColor.Yellow;
            string text = string.Format(format, args);
            DateTimeOffset now = DateTimeOffset.Now;
            Console.WriteLine("[{0:T}]-{1} {2}", now, now.Millisecond, text);

            LogHelper.WriteLog(LogHelper.LogType.Warn, text);
        }

        public static void Error(string format, params object[] args)
        {
            if (!_isValid)
            {
                return;
            }

            Console.ForegroundColor = ConsoleColor.Red;
            string text = string.Format(format, args);
            DateTimeOffset now = DateTimeOffset.Now;
            Console.WriteLine("[{0:T}]-{1} {2}", now, now.Millisecond, text);

            LogHelper.WriteLog(LogHelper.LogType.Error, text);
        }
    }
}
