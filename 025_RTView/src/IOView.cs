using System.Windows.Controls;

namespace RTView
{
    /// <summary>
    /// The panel's place for the aircraft's inputs and outputs; no telemetry carries them, so it stays empty.
    /// </summary>
    public class IOView : UserControl
    {
    }
}
