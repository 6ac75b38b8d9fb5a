// Stand-in for SciChart (SciChart.Data.Model.DoubleRange): a range of plain numbers.
using System;

namespace SciChart.Data.Model
{
    public class DoubleRange : IRange
    {
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }

        public double Max { get; }

        IComparable IRange.Min => Min;

        IComparable IRange.Max => Max;
    }
}
