using System.Windows.Controls;

namespace RTView
{
    /// <summary>
    /// The selected aircraft's telemetry and its pattern triggers.
    /// </summary>
    public class MissionView : UserControl
    {
        public MissionView()
        {
            Content = new StackPanel { Children = { new TlmView(), new PTNView() } };
        }
    }
}
