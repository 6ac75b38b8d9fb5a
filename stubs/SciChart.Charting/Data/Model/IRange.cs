// Stand-in for SciChart (SciChart.Data.Model.IRange): the bounds of an axis range.
using System;

namespace SciChart.Data.Model
{
    public interface IRange
    {
        IComparable Min { get; }

        IComparable Max { get; }
    }
}
