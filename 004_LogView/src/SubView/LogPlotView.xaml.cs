/*
 * Plots selected log fields as line series against seconds since the log's first timestamp,
 * alongside a DateTime axis that spans the log. BindLog must run before any series is added,
 * because CreateFieldLine fills new series from the static log and start time it stores. Field
 * add, delete and clear events add or remove series by the name part of their series name. Range
 * changes and right double-clicks copy the DateTime axis's visible range, as seconds, onto the
 * "Top" axis that the series use. The log, its time span and the colour counter are static, so all
 * instances share them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LogView.Entity;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Common.Extensions;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;
using SciChart.Data.Numerics;
using BELVADEX.Shared.Util.Wpf;
using static LogView.SubView.LogPlotUtil;

namespace LogView.SubView
{
    /// <summary>
    /// LogPlotView.xaml 的交互逻辑
    /// </summary>
    public partial class LogPlotView : UserControl
    {
        static DateTime _mFirstTime;
        static DateTime _mEndTime;
        static System.Data.DataSet _mLog;

        static double _mCurStart;

        static double _mCurEnd;

        public double MaxTs;
        static readonly Color[] LineColors;
        static int _mColorIndex;

        public LogPlotView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the time span of a loaded log (its positions) for the DateTime axis.
        /// </summary>
        internal void BindLog(System.Data.DataTable posDt)
        {
            // Null or empty tables return early, leaving the previously bound log and range in
            // place.
            if (posDt == null || posDt.Rows.Count == 0) return;
            LogTimeRange(posDt, out _mFirstTime, out _mEndTime);
            _mLog = posDt.DataSet;
            XAxis.VisibleRange = new DateRange(_mFirstTime, _mEndTime);
        }

        internal void OnLogRowSelected(object sender)
        {
            var row = sender as LogDocument.LogRow;
            if (row == null) return;
            // Rows without a timestamp are ignored; otherwise the chart scrolls so that Ts lies on
            // the X axis.
            if (row.Ts != null) mChart.ScrollToXPosition((double)row.Ts);
        }

        internal void OnFieldClear(object sender, string name)
        {
            var i = 0;
            // The index advances only when nothing is removed, since RemoveAt shifts the next
            // series into slot i; every series whose name part matches is disposed and removed.
            while (i < mChart.RenderableSeries.Count)
            {
                var s = mChart.RenderableSeries[i];
                int colIndex;
                var dataName = GetSeriesName(s.DataSeries.SeriesName, out colIndex);
                if (dataName == name)
                {
                    s.DataSeries.Dispose();
                    mChart.RenderableSeries.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Unlike OnFieldClear, this removes only the first series whose name part matches, then
        /// stops.
        /// </summary>
        internal void OnFieldDel(object sender, string name)
        {
            var i = 0;
            while (i < mChart.RenderableSeries.Count)
            {
                var s = mChart.RenderableSeries[i];
                int colIndex;
                var dataName = GetSeriesName(s.DataSeries.SeriesName, out colIndex);
                if (dataName == name)
                {
                    s.DataSeries.Dispose();
                    mChart.RenderableSeries.RemoveAt(i);
                    break;
                }
                i++;
            }
        }

        internal void OnFieldAdd(object sender, string name)
        {
            var series = CreateFieldLine(name);
            if (series != null) mChart.RenderableSeries.Add(series);
        }
        /// <summary>
        /// Returns null when a series with the same full name is already plotted and its column
        /// index matches the one parsed from seriesName, so the same column is not added twice; the
        /// caller skips null.
        /// </summary>
        IRenderableSeries CreateFieldLine(string seriesName)
        {
            int colIndex, colIndex2;
            var name = GetSeriesName(seriesName, out colIndex);
            var s = FindSeries(seriesName);
            if (s != null)
            {
                GetSeriesName(s.DataSeries.SeriesName, out colIndex2);
                if (colIndex == colIndex2)
                    return null;
            }
            var series = new FastLineRenderableSeries();
            series.YAxisId = "Primary";
            var data = new XyDataSeries<double, double> { SeriesName = seriesName };
            // The data comes from the log stored by BindLog, measured from its first time, so
            // BindLog must have run first.
            FillSeries(data, _mLog, _mFirstTime);
            series.DataSeries = data;
            series.Stroke = GetRandomColor();
            series.PointMarker = new EllipsePointMarker { Width = 1, Height = 1, Fill = series.Stroke, Stroke = series.Stroke };
            series.StrokeThickness = 2;
            series.RolloverMarkerSettings.MarkerActualSize = 3;
            // A non-null chart Tag turns resampling off so every point is drawn; otherwise LTTB
            // reduces the points drawn.
            series.ResamplingMode = mChart.Tag == null ? ResamplingMode.LTTB : ResamplingMode.None;
            series.XAxisId = "Top";
            return series;
        }
        IRenderableSeries FindSeries(string seriesName)
        {
            return mChart.RenderableSeries.FirstOrDefault(c => Equals(c.DataSeries.SeriesName, seriesName));
        }

        static Color GetRandomColor()
        {
            // The colours cycle in order: with 11 entries, the 12th call gets index 11 % 11 = 0,
            // the first colour again. The counter is static, so all views share the sequence.
            return LineColors[_mColorIndex++ % LineColors.Length];
        }

        static LogPlotView()
        {
            LineColors = new[]
            {
                Color.FromRgb(0xFF, 0x2D, 0x2D),
                Color.FromRgb(0xFF, 0xFF, 0x37),
                Color.FromRgb(0xFF, 0x60, 0xAF),
                Color.FromRgb(0x4D, 0xFF, 0xFF),
                Color.FromRgb(0xB1, 0x5B, 0xFF),
                Color.FromRgb(0xFF, 0xAF, 0x60),
                Color.FromRgb(0x7D, 0x7D, 0xFF),

                Color.FromRgb(0x46, 0xA3, 0xFF),
                Color.FromRgb(0x53, 0xFF, 0x53),
                Color.FromRgb(0xB7, 0xFF, 0x4A),
                Color.FromRgb(0xFF, 0x8F, 0x59)
            };
        }

        void OnSelectedRangeChanged(object sender, SelectedRangeChangedEventArgs e)
        {
            RangeView();
        }

        /// <summary>
        ///     绘制图形区域，对齐X轴的刻度
        /// </summary>
        void RangeView()
        {
            // Example: if the log starts at 10:00:00 and the visible range is 10:00:05 to
            // 10:00:20, the Top axis gets 5 to 20 seconds, as long as AlignRange leaves both ends
            // unchanged.
            var start = XAxis.VisibleRange.Min.ToDateTime();
            var stop = XAxis.VisibleRange.Max.ToDateTime();
            AlignRange(ref start, ref stop);
            QtLogselectedRange((start - _mFirstTime).TotalSeconds, (stop - _mFirstTime).TotalSeconds);
        }

        /// <summary>
        /// Shows the seconds from startSec to stopSec of the log on the axis the series are drawn
        /// on.
        /// </summary>
        void QtLogselectedRange(double startSec, double stopSec)
        {
            var axis = mChart.XAxes.FirstOrDefault(a => a.Id == "Top");
            if (axis != null) axis.VisibleRange = new DoubleRange(startSec, stopSec);
        }

        internal void ClearData()
        {
            // Each data series is disposed before the collection is cleared, as in the
            // single-field removals.
            foreach (var s in mChart.RenderableSeries) s.DataSeries.Dispose();
            mChart.RenderableSeries.Clear();
        }

        void ChangeLegend()
        {
            // Only Hidden switches to Visible; Visible or Collapsed both switch to Hidden.
            var bHidden = mChart.LegendVisibility == Visibility.Hidden;
            mChart.LegendVisibility = bHidden ? Visibility.Visible : Visibility.Hidden;
        }

        void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && e.ChangedButton == MouseButton.Left)
            {
                ChangeLegend();
            }
            else if (e.ClickCount == 2 && e.ChangedButton == MouseButton.Right)
            {
                // A right double-click syncs the Top axis to the DateTime axis again, the same as
                // a range change.
                RangeView();
            }
        }
        void OnMouseMove(object sender, MouseEventArgs e)
        {
        }

        public void SetZoomModifier(bool isEnabled)
        {
            ZoomModifier.IsEnabled = isEnabled;
        }

        void OnKeyEvent(object sender, KeyEventArgs e)
        {
            // Ctrl keys are ignored; any other key enables zooming while held and disables it on
            // release.
            if (e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl) ZoomModifier.IsEnabled = e.IsDown;
        }
    }
}
