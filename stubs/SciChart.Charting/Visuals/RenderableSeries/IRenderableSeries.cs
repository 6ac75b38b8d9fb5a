// Stand-in for SciChart (SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries): a series
// shown on a chart surface, with the data it shows.
using SciChart.Charting.Model.DataSeries;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
    }
}
