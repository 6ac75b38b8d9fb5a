using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Component.GIS;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// The free-line editor's table and its node arithmetic: positions compare in whole metres.
    /// </summary>
    public partial class WinFreeLine : MetroWindow
    {
        private static bool IntEq(double a, double b) => Math.Round(a) == Math.Round(b);
        private static bool IntLt(double a, double b) => Math.Round(a) < Math.Round(b);
        private static bool IntLe(double a, double b) => Math.Round(a) <= Math.Round(b);
        private static bool IntGt(double a, double b) => Math.Round(a) > Math.Round(b);
        private static bool IntGe(double a, double b) => Math.Round(a) >= Math.Round(b);
        private static bool IntMt(double a, double b) => IntGt(a, b);

        /// <summary> Longitude and latitude of the node's width line (index null: the end node). </summary>
        private KeyValuePair<double, double> GetItemByNodeX(int? index) => FreeLineEdit.GetItemByNode(FreeLine, index, false);

        /// <summary> Latitude and longitude of the node's width line, for east-west strips. </summary>
        private KeyValuePair<double, double> GetItemByNodeY(int? index) => FreeLineEdit.GetItemByNode(FreeLine, index, true);

        private void EditSpecialCases(double val, AbsPos addPos, bool? side) => FreeLineEdit.EditSpecialCases(FreeLine, val, addPos, side);

        private List<AbsPos> GetPosList() => FreeLineEdit.GetPosList(_mDataTable);

        /// <summary> Takes the selected point off the table and off the line. </summary>
        private void CutoffFreeLine()
        {
            if (!(DataGrid.SelectedItem is DataRowView view))
                return;
            var sn = Convert.ToInt32(view.Row["序号"]);
            FreeLine.FreePoints?.RemoveAll(p => p.Sn == sn);
            _mDataTable.Rows.Remove(view.Row);
        }

        /// <summary> Lists the line's points in the table. </summary>
        private void UpdateDataTable()
        {
            _mDataTable.Rows.Clear();
            foreach (var p in FreeLine.FreePoints ?? new List<Component.Survey.TaskCmd>())
            {
                var row = _mDataTable.NewRow();
                row["序号"] = p.Sn;
                row["经度"] = p.Pos.Lng;
                row["纬度"] = p.Pos.Lat;
                if (p.Dom != null && p.Dom.TryGetValue("Alt", out var alt))
                    row["高度"] = Convert.ToString(alt, CultureInfo.InvariantCulture);
                if (_mDataTable.Columns.Contains("悬停时间") && p.Dom != null && p.Dom.TryGetValue("Hover", out var hover))
                    row["悬停时间"] = Convert.ToString(hover, CultureInfo.InvariantCulture);
                _mDataTable.Rows.Add(row);
            }
            _mDataTable.AcceptChanges();
        }
    }
}
