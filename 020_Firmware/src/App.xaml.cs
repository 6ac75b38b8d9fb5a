using System.Windows;

namespace Firmware
{
    /// <summary>
    /// Firmware.exe, started by the host's Tools menu: opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
