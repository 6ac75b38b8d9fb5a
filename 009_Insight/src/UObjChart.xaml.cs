/*
 * Draws watched fields as lines on a chart. The constructor hooks ViewCtrller events: adding a
 * field id builds a WatchedItem with its own data series and line, and either clear event rebuilds
 * the chart's series from ViewCtrller.WatchedItems. Each successful TransactReadField from Facade
 * triggers UpdateUObj, which passes the current UObjAdmin and time on to ViewCtrller.
 */
using System.Collections.Concurrent;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using Component.UObj;
using System.Windows;
using SciChart.Charting.Visuals.Axes;
using Component.Transact;
using Component.UAV;
using SciChart.Charting;
using SciChart.Charting.Common.Extensions;
using SciChart.Charting.Visuals;
using MahApps.Metro;

namespace Insight
{
    /// <summary>
    /// UObjChart.xaml 的交互逻辑
    /// </summary>
    public partial class UObjChart : UserControl
    {
        public UObjChart()
        {
            InitializeComponent();

            // The chart builds each watched field's series and line.
            ViewCtrller.FieldAddEvent += id =>
            {
                var item = new WatchedItem { FieldId = id, FieldName = Facade.UObjAdmin.FieldId2Str(id) };
                // The line below draws from this series, so values appended to item.Data show on
                // that line.
                item.Data = new XyDataSeries<System.DateTime, double> { SeriesName = item.FieldName };
                item.Line = new FastLineRenderableSeries { DataSeries = item.Data, Stroke = GetLineColor() };
                OnFieldAdd(item);
                // The built item is handed back to the code that raised FieldAddEvent.
                return item;
            };
            ViewCtrller.FieldClearEvent += Reset;
            ViewCtrller.ChartClearEvent += Reset;
            // Each field download, as the watch runs every second, adds the watched values.
            Facade.TransactMsg += t => { if (t is TransactReadField && t.TransactSucc) UpdateUObj(); };
        }

        void OnFieldAdd(WatchedItem item)
        {
            mChart.RenderableSeries.Add(item.Line);

        }

        static Color GetLineColor()
        {
            // Every line gets the same color.
            return Colors.White;
        }


        internal void UpdateUObj()
        {
            // X values are the local time at which the read result arrived.
            ViewCtrller.UpdateUObj(Facade.UObjAdmin, System.DateTime.Now);
        }
        internal void Reset()
        {
            // Rebuilding from ViewCtrller.WatchedItems keeps the chart's lines in step with that
            // list.
            mChart.RenderableSeries.Clear();
            foreach (var item in ViewCtrller.WatchedItems)
                mChart.RenderableSeries.Add(item.Line);
        }

        internal static void SaveSetting()
        {
        }
        internal static void LoadSetting()
        {
        }
    }
}
