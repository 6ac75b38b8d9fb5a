// Stand-in for SciChart (SciChart.Charting.ChartModifiers.RubberBandXyZoomModifier): the
// drag-a-rectangle zoom, kept only as its IsEnabled switch since the stand-in draws nothing.
namespace SciChart.Charting.ChartModifiers
{
    public class RubberBandXyZoomModifier : ChartModifierBase
    {
    }
}
