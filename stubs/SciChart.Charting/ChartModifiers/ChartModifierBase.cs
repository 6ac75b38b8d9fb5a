// Stand-in for SciChart (SciChart.Charting.ChartModifiers.ChartModifierBase): a mouse or keyboard
// behaviour attached to a chart, switched by IsEnabled.
using System.Windows;

namespace SciChart.Charting.ChartModifiers
{
    public abstract class ChartModifierBase : FrameworkElement
    {
    }
}
