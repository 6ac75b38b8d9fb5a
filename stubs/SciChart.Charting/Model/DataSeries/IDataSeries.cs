// Stand-in for SciChart (SciChart.Charting.Model.DataSeries.IDataSeries): a named data series.
using System;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries : IDisposable
    {
        string SeriesName { get; set; }
    }
}
