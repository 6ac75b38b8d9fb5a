using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Planner.ToolTips
{
    /// <summary>
    /// Shows a tip under a control until the mouse leaves it.
    /// </summary>
    public static class Helper
    {
        public static void ShowTips(string text, FrameworkElement target)
        {
            var tip = new ToolTip { Content = text, PlacementTarget = target, Placement = PlacementMode.Bottom, StaysOpen = true };
            target.MouseLeave += (s, e) => tip.IsOpen = false;
            tip.IsOpen = true;
        }
    }
}
