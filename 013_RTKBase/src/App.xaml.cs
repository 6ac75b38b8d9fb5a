using System.Windows;

namespace RTKBase
{
    /// <summary>RTKBase.exe on its own: opens the base-station window (the host opens the same window from Tools).</summary>
    public partial class App : Application
    {
    }
}
