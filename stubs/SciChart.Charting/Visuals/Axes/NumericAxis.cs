// Stand-in for SciChart (SciChart.Charting.Visuals.Axes.NumericAxis): an axis of plain numbers.
namespace SciChart.Charting.Visuals.Axes
{
    public class NumericAxis : AxisBase
    {
    }
}
