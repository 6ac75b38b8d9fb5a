// Stand-in for SciChart: the marker shown where the cursor crosses a series.
namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class RolloverMarkerSettings
    {
        public double MarkerActualSize { get; set; }
    }
}
