/*
 * Checks three LogPlotUtil helpers: splitting "field#column" series names, widening a time range
 * outward to step boundaries, and finding a log's start time from its Ts and Utc columns.
 */
using System;
using System.Data;
using LogView.SubView;
using Xunit;

namespace LogView.Tests
{
    public class PlotTests
    {
        [Fact]
        public void SeriesNamesSplitIntoFieldAndColumn()
        {
            Assert.Equal("EStd2", LogPlotUtil.GetSeriesName("EStd2#3", out var col));
            Assert.Equal(3, col);
            Assert.Equal("Pos", LogPlotUtil.GetSeriesName("Pos", out col));
            Assert.Equal(0, col);
            // A column part that is not a number yields column 0, but the field name is still
            // returned.
            Assert.Equal("EStd2", LogPlotUtil.GetSeriesName("EStd2#x", out col));
            Assert.Equal(0, col);
        }

        [Fact]
        public void VisibleRangeIsAlignedToStepsOfItsOwnDay()
        {
            var start = new DateTime(2024, 5, 1, 10, 0, 3, 400);
            var stop = new DateTime(2024, 5, 1, 10, 1, 38);
            // Both ends move outward: 10:00:03.4 down to 10:00:00, and 10:01:38 up to 10:01:40.
            LogPlotUtil.AlignRange(ref start, ref stop);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), start);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 1, 40), stop);

            start = new DateTime(2024, 5, 1, 10, 0, 0);
            stop = start.AddSeconds(1);
            // A span of one second on the boundary itself is widened by half a second at each end.
            LogPlotUtil.AlignRange(ref start, ref stop);
            Assert.Equal(new DateTime(2024, 5, 1, 9, 59, 59, 500), start);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 1, 500), stop);
        }

        [Fact]
        public void AxisCountsFromTheLoadedLogsFirstTime()
        {
            var pos = new DataTable("Pos");
            pos.Columns.Add("Ts", typeof(double));
            pos.Columns.Add("Utc", typeof(DateTime));
            var t0 = new DateTime(2024, 5, 1, 8, 0, 0);
            pos.Rows.Add(1.0, t0.AddSeconds(1));
            pos.Rows.Add(2.5, t0.AddSeconds(2.5));
            // first is the first row's Utc minus its Ts: t0 + 1 s − 1.0 s = t0. end is the last
            // row's Utc.
            LogPlotUtil.LogTimeRange(pos, out var first, out var end);
            Assert.Equal(t0, first);
            Assert.Equal(t0.AddSeconds(2.5), end);
        }
    }
}
