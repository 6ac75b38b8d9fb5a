using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Component.UAV;
using Component.UObj;

namespace Insight
{
    internal static class ViewCtrller
    {
        /// <summary>
        /// 监视字段列表
        /// </summary>
        private static readonly List<WatchedItem> Items = new List<WatchedItem>();

        /// <summary>
        /// Each read builds a new array, so later Add or Clear calls don't change it.
        /// </summary>
        public static uint[] WatchedIds => Items.ConvertAll(t => t.FieldId).ToArray();
        public static readonly List<uint> ModifyFieldIds = new List<uint>();
        public static string[] WatchedNames => Items.ConvertAll(t => t.FieldName).ToArray();

        public static WatchedItem[] WatchedItems => Items.ToArray();

        public delegate WatchedItem FieldHandler(uint id);

        public delegate void FieldHandler2();

        public delegate void MsgHandler(object msg);

        public delegate void FilterHandler(object name);

        public delegate void ChartHandle();

        public static event FieldHandler FieldAddEvent;
        public static event FieldHandler2 FieldClearEvent, FieldUploadEvent;
        public static event MsgHandler MsgEvent;
        public static event FilterHandler FilterEvent;
        public static event ChartHandle ChartClearEvent;

        public static void Add(Object item)
        {
        }

        public static void Add(List<uint> fieldIds)
        {
            // Clearing first makes the list replace the watched set rather than extend it.
            Clear();
            fieldIds.ForEach(id => { Add(id); });
        }

        public static WatchedItem Add(uint id)
        {
            // The handler builds the item, and a null result leaves Items unchanged. An id already
            // watched is not checked.
            var item = FieldAddEvent?.Invoke(id);
            if (item != null) Items.Add(item);
            return item;
        }

        public static void Clear()
        {
            Items.Clear();
            FieldClearEvent?.Invoke();
        }

        public static void UploadAll()
        {
            FieldUploadEvent?.Invoke();
        }

        public static WatchedItem Find(Object name)
        {
            // A name that is not a string never matches, and matching is case-sensitive. Returns
            // null when nothing matches.
            return Items.Find(t => { return t.FieldName.Equals(name); });
        }

        public static WatchedItem Find(uint fieldId)
        {
            return Items.Find(t => { return t.FieldId.Equals(fieldId); });
        }

        /// <summary>
        /// Appends to each watched item's series the time and its value from the admin, with the
        /// item's Scale and Offset.
        /// </summary>
        public static void UpdateUObj(UObjAdmin admin, DateTime time)
        {
            foreach (var item in WatchedItems)
                item.Data?.Append(time, Convert.ToDouble(admin.GetValue(item.FieldId)) * item.Scale + item.Offset);
        }

        public static void MsgOut(object msg)
        {
            MsgEvent?.Invoke(msg);
        }

        public static void Filter(object name)
        {
            FilterEvent?.Invoke(name);
        }

        public static void ChartClear()
        {
            ChartClearEvent?.Invoke();
        }
    }

    public class WatchedItem
    {
        //字段ID
        public uint FieldId;

        //字段名称
        public string FieldName;

        //数据
        public SciChart.Charting.Model.DataSeries.XyDataSeries<DateTime, double> Data;

        //可渲染线
        public SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries Line;

        //标尺
        public double Scale = 1;

        public double Offset = 0;
    }
}
