// Stand-in for SciChart (SciChart.Charting.Visuals.Axes.AxisCollection): a chart's X or Y axes.
using System.Collections.ObjectModel;

namespace SciChart.Charting.Visuals.Axes
{
    public class AxisCollection : ObservableCollection<AxisBase>
    {
    }
}
