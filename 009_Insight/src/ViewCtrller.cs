/*
 * Keeps a static list of watched fields and relays requests between views through events.
 * Add(uint) asks the FieldAddEvent subscriber to build a WatchedItem for an id and keeps it only
 * when one comes back; Clear, UploadAll, MsgOut, Filter and ChartClear mostly just raise their
 * events. Find, Set, SaveSetting, LoadSetting and UpdateUObj all read or change that shared list.
 * UpdateUObj appends one scaled value per watched item to its chart series at each timestamp it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml;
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
        /// ConvertAll and ToArray build a new array on each read, so callers cannot change the list
        /// through it.
        /// </summary>
        public static uint[] WatchedIds => Items.ConvertAll(t => t.FieldId).ToArray();
        public static readonly List<uint> ModifyFieldIds = new List<uint>();
        public static string[] WatchedNames => Items.ConvertAll(t => t.FieldName).ToArray();

        /// <summary>
        /// A snapshot array, so loops over it do not fail if a handler adds or clears items during
        /// the loop.
        /// </summary>
        public static WatchedItem[] WatchedItems => Items.ToArray();

        /// <summary>
        /// If several handlers subscribe, Invoke returns only the last handler's result.
        /// </summary>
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

        /// <summary>
        /// Raised after Add(uint) has added the item the chart built.
        /// </summary>
        public static event Action<WatchedItem> FieldAddedEvent;

        public static void Add(Object item)
        {
        }

        /// <summary>
        /// Replaces the watched set by clearing first, which raises FieldClearEvent, then adding
        /// ids in order; ids whose handler returns null are dropped, and duplicate ids are added
        /// twice.
        /// </summary>
        public static void Add(List<uint> fieldIds)
        {
            Clear();
            fieldIds.ForEach(id => { Add(id); });
        }

        public static WatchedItem Add(uint id)
        {
            // With no subscriber the result is null, so nothing is added.
            var item = FieldAddEvent?.Invoke(id);
            if (item != null)
            {
                Items.Add(item);
                // Raised only after the item is in the list, so listeners can already Find it.
                FieldAddedEvent?.Invoke(item);
            }
            return item;
        }

        public static void Clear()
        {
            // The list is emptied before the event, so handlers see no items.
            Items.Clear();
            FieldClearEvent?.Invoke();
        }

        public static void UploadAll()
        {
            FieldUploadEvent?.Invoke();
        }

        public static WatchedItem Find(Object name)
        {
            // string.Equals(object) matches only a string with the same content; returns the first
            // match or null.
            return Items.Find(t => { return t.FieldName.Equals(name); });
        }

        public static WatchedItem Find(uint fieldId)
        {
            // Returns the first item with that id, or null.
            return Items.Find(t => { return t.FieldId.Equals(fieldId); });
        }

        /// <summary>
        /// The watched item of that name takes the scale and offset; null when none is watched.
        /// </summary>
        public static WatchedItem Set(object name, double scale, double offset)
        {
            var item = Find(name);
            if (item != null)
            {
                item.Scale = scale;
                item.Offset = offset;
            }
            return item;
        }

        /// <summary>
        /// Writes each watched item's field id, Scale and Offset as the attributes of an Item node.
        /// </summary>
        public static void SaveSetting(string fileName)
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("WatchedItems"));
            foreach (var item in WatchedItems)
            {
                var node = doc.CreateElement("Item");
                // Invariant culture keeps '.' as the decimal separator on any locale, and "R" lets
                // LoadSetting parse back the same double.
                node.SetAttribute("FieldId", item.FieldId.ToString(CultureInfo.InvariantCulture));
                node.SetAttribute("Scale", item.Scale.ToString("R", CultureInfo.InvariantCulture));
                node.SetAttribute("Offset", item.Offset.ToString("R", CultureInfo.InvariantCulture));
                root.AppendChild(node);
            }
            // Overwrites any existing file of that name.
            doc.Save(fileName);
        }

        /// <summary>
        /// Gives the watched items of the field ids in the file their Scale and Offset; fields
        /// not watched are passed over.
        /// </summary>
        public static void LoadSetting(string fileName)
        {
            var doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlElement node in doc.DocumentElement.GetElementsByTagName("Item"))
            {
                // A missing or non-numeric attribute makes Parse throw, ending the load with
                // earlier items already changed.
                var item = Find(uint.Parse(node.GetAttribute("FieldId"), CultureInfo.InvariantCulture));
                if (item == null) continue;
                item.Scale = double.Parse(node.GetAttribute("Scale"), CultureInfo.InvariantCulture);
                item.Offset = double.Parse(node.GetAttribute("Offset"), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Appends to each watched item's series the time and its value from the admin, with the
        /// item's Scale and Offset.
        /// </summary>
        public static void UpdateUObj(UObjAdmin admin, DateTime time)
        {
            // Items without a series are skipped; for example value 20, Scale 0.5, Offset 3
            // appends 20 × 0.5 + 3 = 13.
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

    /// <summary>
    /// One watched field with its chart series; Scale 1 and Offset 0 leave values unchanged.
    /// </summary>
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

        /// <summary>
        /// Added after the value is multiplied by Scale.
        /// </summary>
        public double Offset = 0;
    }
}
