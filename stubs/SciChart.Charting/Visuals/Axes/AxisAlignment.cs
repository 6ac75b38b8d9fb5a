// Stand-in for SciChart (SciChart.Charting.Visuals.Axes.AxisAlignment): where an axis sits; only
// the default place and the one the project sets.
namespace SciChart.Charting.Visuals.Axes
{
    public enum AxisAlignment
    {
        Default,
        Top
    }
}
