using System;

namespace LogView
{
    public delegate void UpdateLogStatus(string text);

    public delegate void UpdateLogProgress(int prg);

    /// <summary>
    /// Where the log conversion reports: status lines (each ending in a new line) and progress in
    /// percent. Both are raised on the converting thread.
    /// </summary>
    public class CommonLogServer
    {
        public static CommonLogServer Instance { get; } = new CommonLogServer();

        public event Action<string> LogStatus;

        public event Action<int> LogProg;

        internal void Status(string text) => LogStatus?.Invoke(text + Environment.NewLine);

        internal void Prog(int prg) => LogProg?.Invoke(prg);
    }
}
