using System.Windows;

namespace MissionEditor
{
    /// <summary>
    /// The window loaded components reach the editor through.
    /// </summary>
    public static class PortEntry
    {
        public static Window Port { get; private set; }

        public static void SetPort(Window port)
        {
            Port = port;
        }
    }
}
