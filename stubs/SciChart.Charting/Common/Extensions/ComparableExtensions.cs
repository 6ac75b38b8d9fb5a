// Stand-in for SciChart: reads an axis range bound as a date, whether it holds a DateTime or its
// ticks as a number.
using System;

namespace SciChart.Charting.Common.Extensions
{
    public static class ComparableExtensions
    {
        public static DateTime ToDateTime(this IComparable value)
        {
            return value is DateTime dateTime ? dateTime : new DateTime(Convert.ToInt64(value));
        }
    }
}
