using System.Linq;
using SciChart.Charting.Visuals;
using SciChart.Data.Model;

namespace BELVADEX.Shared.Util.Wpf
{
    /// <summary>
    /// Chart helpers.
    /// </summary>
    public static class WpfExtensions
    {
        /// <summary>
        /// Moves every numeric X axis so that x sits in the middle of its visible range, keeping
        /// the range's width.
        /// </summary>
        public static void ScrollToXPosition(this SciChartSurface chart, double x)
        {
            foreach (var axis in chart.XAxes.Where(a => a.VisibleRange is DoubleRange))
            {
                var range = (DoubleRange)axis.VisibleRange;
                var half = (range.Max - range.Min) / 2;
                axis.VisibleRange = new DoubleRange(x - half, x + half);
            }
        }
    }
}
