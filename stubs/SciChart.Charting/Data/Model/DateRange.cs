// Stand-in for SciChart (SciChart.Data.Model.DateRange): a range of dates and times.
using System;

namespace SciChart.Data.Model
{
    public class DateRange : IRange
    {
        public DateRange(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }

        public DateTime Min { get; }

        public DateTime Max { get; }

        IComparable IRange.Min => Min;

        IComparable IRange.Max => Max;
    }
}
