// Stand-in for SciChart (SciChart.Charting.Model.DataSeries.XyDataSeries): a named series of X/Y
// points, kept in the order they are appended.
using System.Collections.Generic;

namespace SciChart.Charting.Model.DataSeries
{
    public class XyDataSeries<TX, TY> : IDataSeries
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();

        public string SeriesName { get; set; }

        public IList<TX> XValues => _xValues;

        public IList<TY> YValues => _yValues;

        public void Append(TX x, TY y)
        {
            lock (_xValues)
            {
                _xValues.Add(x);
                _yValues.Add(y);
            }
        }

        /// <summary>The stand-in holds no buffers to release.</summary>
        public void Dispose()
        {
        }
    }
}
