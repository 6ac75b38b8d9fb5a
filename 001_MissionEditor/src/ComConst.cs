using System;

namespace MissionEditor
{
    /// <summary>
    /// The editor's folder (with its trailing separator) and the component list file in it.
    /// </summary>
    public static class ComConst
    {
        public static readonly string HOME = AppDomain.CurrentDomain.BaseDirectory;

        public const string COM_FILE = "components.txt";
    }
}
