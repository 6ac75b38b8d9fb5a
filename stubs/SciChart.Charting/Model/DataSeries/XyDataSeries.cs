// Stand-in for SciChart (SciChart.Charting.Model.DataSeries.XyDataSeries): a named series of X/Y
// points; the project appends none yet, so it holds only its name.
namespace SciChart.Charting.Model.DataSeries
{
    public class XyDataSeries<TX, TY> : IDataSeries
    {
        public string SeriesName { get; set; }

        /// <summary>The stand-in holds no buffers to release.</summary>
        public void Dispose()
        {
        }
    }
}
