/*
 * Edits the waypoints of one PlanFreeLine in a WPF dialog. The constructor builds _mDataTable,
 * binds it to DataGrid and snapshots FreeLine.FreeNodes and FreeLine.FreePoints. BtnImport_Click
 * and BtnSetting_Click write only to _mDataTable. BtnAdd_Click and OnSetAllClick write straight
 * into FreeLine, and the add path patches FreeNodes, FreeRims, Overlaps, NeedWide, NavPoints,
 * Attachs and FreePoints according to IsNorthSouthDirection and IsIncrement. BtnConfirm_Click
 * validates the table, rebuilds FreeNodes from GetPosList, re-snapshots and sets DialogResult to
 * true. Closing with any other DialogResult puts the snapshot back and redraws the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Component.GIS;
using Component.Share;
using Component.Survey;
using HostShare;
using HostShare.Service;

namespace Planner
{
    public partial class WinFreeLine
    {
        /// <summary>
        /// The line being edited. BtnAdd_Click and OnSetAllClick change its collections directly
        /// while the dialog is open, so before BtnConfirm_Click it already holds the edited state;
        /// RestoreFreeLine puts back only FreeNodes and FreePoints.
        /// </summary>
        public PlanFreeLine FreeLine;
        /// <summary>
        /// Grid-side copy of the waypoints, created in InitDataTable. Every access goes through the
        /// column names (sequence number, longitude, latitude, altitude, hover time), so renaming a
        /// column means changing each row[...] index in this class.
        /// </summary>
        private DataTable _mDataTable;
        /// <summary>
        /// Snapshot of FreeLine.FreeNodes taken by CopyFreeLine; RestoreFreeLine rebuilds
        /// FreeLine.FreeNodes from it when the dialog closes without a true DialogResult.
        /// </summary>
        private List<AbsPos> _mOldFreeNodes;
        /// <summary>
        /// Snapshot of FreeLine.FreePoints, held as the results of Clone and cloned again when
        /// restored.
        /// </summary>
        private List<TaskCmd> _mOldFreePoints;

        /// <summary>
        /// Order matters here: FreeLine must be assigned before InitDataTable and CopyFreeLine read
        /// it, and CopyFreeLine must have run before the window can close, because the Closing
        /// handler calls RestoreFreeLine, which reads the snapshot lists.
        /// </summary>
        public WinFreeLine(PlanFreeLine freeLine)
        {
            InitializeComponent();
            // Owning the dialog by the main window keeps it with that window; BtnAdd_Click gives
            // its sub-dialogs the same owner.
            Owner = Application.Current.MainWindow;
            Closing += (s, e) =>
            {
                // DialogResult is null when the window is closed without a result and false when
                // cancelled; both discard the edits. BtnConfirm_Click sets true, which closes the
                // window and skips the restore.
                if (DialogResult == null || !(bool)DialogResult)
                {
                    RestoreFreeLine();
                }
            };
            // Assigned before the helpers below, all of which read FreeLine.
            FreeLine = freeLine;
            InitDataTable();
            CopyFreeLine();
            // The UAV selector grid shows as soon as one entry of Param.MDiolog has key 4. Hidden
            // keeps the grid's layout space, unlike Collapsed.
            GridUav.Visibility = FreeLine.Param.MDiolog.Count(w => w.Key == 4) > 0
                ? Visibility.Visible
                : Visibility.Hidden;
            // The UAV list is the key set of Param.MChannel, so ChangeCamera can look every item
            // up again. Setting SelectedIndex to 0 raises SelectionChanged; with no keys the index
            // stays unset and no camera list is filled.
            CbxUav.ItemsSource = FreeLine.Param.MChannel.Select(w => w.Key).ToList();
            if (CbxUav.Items.Count > 0) CbxUav.SelectedIndex = 0;
        }

        /// <summary>
        /// Refills the camera list whenever the UAV choice changes.
        /// </summary>
        void OnCbxUavSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeCamera();
        }

        /// <summary>
        /// Looks up the cameras for the selected UAV in Param.MChannel by the string form of
        /// SelectedValue and selects the first one. The key exists because the UAV items came from
        /// MChannel's keys; a null SelectedValue would throw NullReferenceException at ToString.
        /// </summary>
        private void ChangeCamera()
        {
            var type = CbxUav.SelectedValue.ToString();
            CbxCamera.ItemsSource = FreeLine.Param.MChannel[type];
            if (CbxCamera.Items.Count > 0) CbxCamera.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化数据表
        /// </summary>
        private void InitDataTable()
        {
            // Local alias of the DataGrid control, used only for the binding at the end.
            var table = DataGrid;
            _mDataTable = new DataTable("FreeLineTable");
            // The sequence number column rejects DBNull, so every added row must carry a number;
            // HandleRowNo later rewrites these numbers in place.
            var mColNo = new DataColumn("序号", typeof(int))
            {
                AllowDBNull = false
            };
            _mDataTable.Columns.Add(mColNo);
            // Longitude and latitude are read-only columns: rows receive them when added, as in
            // BtnImport_Click, and the grid cannot change them afterwards.
            var mColLng = new DataColumn("经度", typeof(double))
            {
                ReadOnly = true
            };
            _mDataTable.Columns.Add(mColLng);
            var mColLat = new DataColumn("纬度", typeof(double))
            {
                ReadOnly = true
            };
            _mDataTable.Columns.Add(mColLat);
            // Altitude is kept as a string; cfg.Altitude fills it when a row is added without a
            // value for this column.
            var mColAlt = new DataColumn("高度", typeof(string))
            {
                DefaultValue = cfg.Altitude                
            };
            _mDataTable.Columns.Add(mColAlt);
            // Hover time likewise defaults to cfg.HoverTime.
            var mColHover = new DataColumn("悬停时间", typeof(string))
            {
                DefaultValue = cfg.HoverTime
            };
            // The hover column is added only for PTask_CollectorFree lines, so those tables have
            // five columns and all others four; BtnSetting_Click and BtnImport_Click depend on
            // this split.
            if (FreeLine.PTaskType == PTaskType.PTask_CollectorFree)
                _mDataTable.Columns.Add(mColHover);
            // A WinForms BindingSource wraps _mDataTable and its List is handed to the WPF grid,
            // so edits made in the grid land in _mDataTable's rows.
            var mBindingSource = new System.Windows.Forms.BindingSource
            {
                DataSource = _mDataTable
            };
            table.ItemsSource = mBindingSource.List;
            // Called last, once _mDataTable exists and is bound to the grid.
            UpdateDataTable();
        }

        /// <summary>
        /// 复制当前航带点数据至剪切板
        /// </summary>
        private void BtnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Copies FreeLine.FreePoints rather than _mDataTable, so table edits not yet confirmed
            // are not included.
            ClipboardUtil.CopyFreePoints(FreeLine.FreePoints);
        }

        /// <summary>
        /// 批量参数设置
        /// </summary>
        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            // The new values are applied only when the WinFreeLineSetAll dialog returns true.
            var v = new WinFreeLineSetAll();
            if ((bool)v.ShowDialog())
            {
                foreach (var node in _mDataTable.Rows)
                {
                    var row = (DataRow)node;
                    // Every row gets the same altitude from the WinFreeLineSetAll dialog. Rows are
                    // changed in place, so their order and numbers stay as they were.
                    row["高度"] = v.Alt;
                    // A column count of 5 means the hover column exists, which InitDataTable adds
                    // only for PTask_CollectorFree lines.
                    if (row.Table.Columns.Count == 5)
                    {
                        row["悬停时间"] = v.Time;
                    }
                }
            }
        }

        /// <summary>
        /// 从剪切板导入航线数据
        /// </summary>
        private void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            // A null result from ImportFreePoints ends the import and leaves the table untouched.
            var data = ClipboardUtil.ImportFreePoints();
            if (data == null) return;
            foreach (var node in data)
            {
                // Each row must supply one value per column, so the hover value is passed only
                // when InitDataTable added the hover column. Imported rows keep their own Sn and
                // are appended after the existing rows; positions are not compared here, but
                // BtnConfirm_Click runs HasRepeatedPositions before saving.
                if (FreeLine.PTaskType == PTaskType.PTask_CollectorFree)
                    _mDataTable.Rows.Add(node.Sn, node.Pos.Lng, node.Pos.Lat, node.Dom["Alt"], node.Dom["Hover"]);
                else
                    _mDataTable.Rows.Add(node.Sn, node.Pos.Lng, node.Pos.Lat, node.Dom["Alt"]);
                // AcceptChanges after each row marks every row of the table as unchanged, so
                // RowState no longer shows the imported rows as Added.
                _mDataTable.AcceptChanges();
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex -1 means no grid row is selected; a message is shown and nothing is
            // removed.
            if (DataGrid.SelectedIndex == -1)
            {
                UiHelper.ShowMessageBox("请选择要删除的航点数据！");
                return;
            }

            // A table named Project is refused with a message before any row is cut.
            if (_mDataTable.TableName == "Project")
            {
                UiHelper.ShowMessageBox("无法进行删除操作！");
                return;
            }

            //从选中位置处裁剪航线
            CutoffFreeLine();
            // Renumbering runs after CutoffFreeLine so that the sequence numbers of the remaining
            // rows close up.
            HandleRowNo();
        }

        /// <summary>
        /// 确认航线修改
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Repeated positions in the table block saving before any part of FreeLine is changed.
            if (FreeLineEdit.HasRepeatedPositions(_mDataTable))
            {
                UiHelper.ShowMessageBox("航点位置重复，请检查修改后再保存！");
                return;
            }

            // Lines other than PTask_CollectorFree drop rim, node and width data for collapsed
            // rims; collector-free lines instead guard their start and end points.
            if (FreeLine.PTaskType != PTaskType.PTask_CollectorFree)
            {
                //去除航带节点间绝对重叠点
                var absPos = new List<AbsPos>();
                var temPos = GetPosList();
                // absPos keeps, in FreeNodes order, the current nodes that also appear among the
                // table positions; Contains uses AbsPos equality.
                foreach (var pos in FreeLine.FreeNodes.Where(pos => temPos.Contains(pos)))
                {
                    absPos.Add(pos);
                }

                // Each kept node is converted to UTM and passed to MakeGriddedPointByStart with
                // its NeedWide width, or 0 when the node has no NeedWide entry.
                var utmPos = absPos.Select(pos =>
                {
                    var up = pos.GetUTMPos();
                    var val = FreeLine.NeedWide.TryGetValue(pos, out var wide) ? wide : 0;
                    return PolyHelper.MakeGriddedPointByStart(up, val);
                }).ToList();
                // Points are visited from last to first; i indexes utmPos and absPos together,
                // which have the same length and order.
                for (var i = utmPos.Count - 1; i >= 0; i--)
                {
                    // A rim matches when both its first and its last point lie within
                    // double.Epsilon of the gridded point, a rim shrunk to that one spot.
                    var index = FreeLine.FreeRims.FindIndex(w =>
                        w.First().Distance(utmPos[i]) < double.Epsilon && w.Last().Distance(utmPos[i]) < double.Epsilon);
                    if (index == -1) continue;
                    // After RemoveAt, the rim that followed the removed one sits at index; when
                    // index equals the new Count the removed rim was the last and no rim follows
                    // it.
                    FreeLine.FreeRims.RemoveAt(index);
                    //修改重叠段参数及该航段所有边界重叠信息
                    if (index != FreeLine.FreeRims.Count)
                    {
                        var vertex = FreeLine.FreeRims[index].ToList();
                        // Overlaps whose Vertex list equals that following rim point for point get
                        // their Rim flag at index cleared.
                        foreach (var data in FreeLine.Overlaps.Where(data => data.Vertex.SequenceEqual(vertex)))
                        {
                            data.Rim[index] = false;
                        }
                    }

                    // The rim index is reused for FreeNodes, so FreeRims and FreeNodes are taken
                    // to line up entry for entry; the NeedWide entry is removed by the original
                    // node key absPos[i].
                    FreeLine.FreeNodes.RemoveAt(index);
                    FreeLine.NeedWide.Remove(absPos[i]);
                }
            }
            else
            {
                // temPos holds the table positions in order; its First and Last are the new start
                // and end.
                var temPos = GetPosList();
                //移动航线修改修改后得到新的航线与原来的相比缺少航点破坏覆盖&航点为空
                if (FreeLine.FirstNode != null && (temPos.Count <= 0 || !FreeLine.FirstNode.GetUTMPos().Equals(temPos.First().GetUTMPos())))
                {
                    // A changed start is accepted only when the old FirstNode is among FreePoints,
                    // no longer appears anywhere in temPos, and temPos is not empty. Example with
                    // FirstNode A: table A,B,C skips the test; table B,C passes; table B,A,C is
                    // refused because A is still present.
                    if (FreeLine.FreePoints.Any(w => w.Pos.GetUTMPos().Equals(FreeLine.FirstNode.GetUTMPos())) != true ||
                        temPos.Any(w => w.GetUTMPos().Equals(FreeLine.FirstNode.GetUTMPos())) == true || temPos.Count <= 0)
                    {
                        UiHelper.ShowMessageBox(@"航线起点已改变，无法保存修改数据。");
                        return;
                    }
                }

                //如果修改过航线终点
                if (FreeLine.EndNode != null && (temPos.Count <= 0 || !FreeLine.EndNode.GetUTMPos().Equals(temPos.Last().GetUTMPos())))
                {
                    // The same test for the end point, comparing EndNode with temPos.Last().
                    if (FreeLine.FreePoints.Any(w => w.Pos.GetUTMPos().Equals(FreeLine.EndNode.GetUTMPos())) != true ||
                        temPos.Any(w => w.GetUTMPos().Equals(FreeLine.EndNode.GetUTMPos())) == true || temPos.Count <= 0)
                    {
                        UiHelper.ShowMessageBox(@"航线终点已改变，无法保存修改数据。");
                        return;
                    }
                }
            }

            // Reached only after the checks pass. FreeNodes is replaced by the list from
            // GetPosList and EndNode follows its last entry, or becomes null when it is empty;
            // FirstNode is not reassigned here.
            FreeLine.FreeNodes = GetPosList();
            FreeLine.EndNode = FreeLine.FreeNodes.Count > 0 ? FreeLine.FreeNodes.Last() : null;
            // PlanWidth becomes the node count, so six positions give 6.
            FreeLine.Param.PlanWidth = FreeLine.FreeNodes.Count;
            // Re-snapshotting before DialogResult makes the confirmed state the baseline, and the
            // Closing handler then sees true and does not restore.
            CopyFreeLine();
            // Setting DialogResult on a window opened with ShowDialog closes it.
            DialogResult = true;
        }
        /// <summary>
        /// 批量参数设置
        /// </summary>
        private void OnSetAllClick(object sender, RoutedEventArgs e)
        {
            // Writes into FreeLine.FreePoints directly instead of the table. The values come from
            // cfg.Altitude and cfg.HoverTime; the WinFreeLineSetAll dialog only decides, by
            // returning true, whether the loop runs.
            var v = new WinFreeLineSetAll();
            if ((bool)v.ShowDialog())
            {
                // A null FreePoints list skips the update.
                if (FreeLine.FreePoints != null)
                {
                    foreach (var point in FreeLine.FreePoints)
                    {
                        point.Dom["Alt"] = cfg.Altitude;
                        // Hover is written only for PTask_CollectorFree, matching the column split
                        // in InitDataTable.
                        if (FreeLine.PTaskType == PTaskType.PTask_CollectorFree)
                            point.Dom["Hover"] = cfg.HoverTime;
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标操作添加点
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Opens the point picker for the current line. A true result means a position was
            // picked in WinFreeLineAdd, false falls through to manual entry in WinPathAdd, and
            // null runs neither branch.
            var p = new WinFreeLineAdd(FreeLine)
            {
                Owner = Application.Current.MainWindow
            };
            var res = p.ShowDialog();
            if (res == true)
            {
                // Coordinates are passed longitude first. The position checks below compare UTM
                // positions from GetUTMPos rather than raw coordinates.
                var addPos = ConvertUtil.ToBdPos(p.Lng, p.Lat);
                // A point whose UTM position equals that of any existing FreePoints entry is
                // refused.
                if (FreeLine.FreePoints.Any(pos => pos.Pos.GetUTMPos().Equals(addPos.GetUTMPos())))
                {
                    UiHelper.ShowMessageBox("该点位置与其他点位置相同，不能操作添加！");
                    return;
                }

                // With no start or end yet, the new point becomes both ends and the only node
                // appended, and NavPoints[0] runs from it to itself, so NavPoints must already
                // hold one entry. FreePoints is not changed in this case.
                if (FreeLine.FirstNode == null || FreeLine.EndNode == null)
                {
                    FreeLine.EndNode = addPos;
                    FreeLine.FirstNode = addPos;
                    FreeLine.FreeNodes.Add(addPos);
                    FreeLine.NavPoints[0].Prev = addPos;
                    FreeLine.NavPoints[0].End = addPos;
                }
                else
                {
                    //如果添加的经纬度和最北点/最南/最西/最东点的经纬度相同则返回
                    if (FreeLine.FirstNode.GetUTMPos().Equals(addPos.GetUTMPos()) ||
                        FreeLine.EndNode.GetUTMPos().Equals(addPos.GetUTMPos()))
                    {
                        UiHelper.ShowMessageBox("该点位置与航线起/终点相同，不能操作添加！");
                        return;
                    }

                    //如果添加的经纬度比航段北部边界位置更北或者比南部边界位置靠南
                    var nodes = FreeLine.FreeNodes.Count;
                    var utmPoint = addPos.GetUTMPos();
                    var firstUtm = FreeLine.FirstNode.GetUTMPos();
                    var endUtm = FreeLine.EndNode.GetUTMPos();

                    // North-south lines test UTM X and east-west lines UTM Y; within each,
                    // IsIncrement chooses one of the four cases, which follow the same pattern
                    // with axes and helpers swapped.
                    if (FreeLine.IsNorthSouthDirection)
                    {
                        switch (FreeLine.IsIncrement)
                        {
                            case true:
                            {
                                // The point is rejected when IntLe holds against the first node's
                                // X or IntGe against the end node's X.
                                if (IntLe(firstUtm.X, utmPoint.X) || IntGe(endUtm.X, utmPoint.X))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的横坐标
                                double val;
                                // val is the Key of the pair from GetItemByNodeX and serves below
                                // as the X that rims and overlaps are matched on. On this branch
                                // FirstNode is rebuilt from that pair and NavPoints[0] now ends at
                                // the new point.
                                if (IntEq(firstUtm.X, utmPoint.X)) //与第一个横坐标一样
                                {
                                    var node = GetItemByNodeX(0);
                                    val = node.Key;
                                    FreeLine.FirstNode = ConvertUtil.ToBdPos(node.Key,
                                        GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    // Otherwise EndNode is rebuilt from GetItemByNodeX(null) and
                                    // NavPoints[1] is chained on from NavPoints[0].End, which
                                    // needs a second NavPoints entry.
                                    var node = GetItemByNodeX(null);
                                    val = node.Key;
                                    FreeLine.EndNode = ConvertUtil.ToBdPos(node.Key,
                                        GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // These tests use FirstNode and EndNode as just rebuilt: south of
                                // both ends passes true to EditSpecialCases, north of both passes
                                // null. break leaves only the switch, so the renumbering after the
                                // branches still runs.
                                if (addPos.Lat < Math.Min(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                                
                                if (addPos.Lat > Math.Max(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                // With more than one node, the point is spliced in before the
                                // first node found by IntLt when the first node's X exceeds the
                                // end node's, or by IntGt otherwise.
                                if (nodes > 1)
                                {
                                    var node = firstUtm.X.CompareTo(endUtm.X) > 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().X, utmPoint.X))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().X, utmPoint.X));

                                    if (node != null)
                                    {
                                        var uNode = node.GetUTMPos();
                                        var index = -1;
                                        // The matching rim starts exactly at that node's X and
                                        // ends exactly at val; Math.Abs(...) > 0 rejects any
                                        // difference, with no tolerance. No match leaves index at
                                        // -1 and skips the splice.
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            if (Math.Abs(FreeLine.FreeRims[i].First().X - uNode.X) > 0 ||
                                                Math.Abs(FreeLine.FreeRims[i].Last().X - val) > 0) continue;
                                            index = i;
                                            break;
                                        }

                                        if (index != -1)
                                        {
                                            // The new point goes into FreeNodes at the matched
                                            // rim's index, ahead of the node that was there.
                                            FreeLine.FreeNodes.Insert(index, addPos);
                                            var addRim = new List<UTMPos>();
                                            var nRime = new List<UTMPos>();
                                            // The loop walks the lengthened FreeNodes. At index it
                                            // inserts rim [new point, node] and rewrites the next
                                            // slot to start at the new point; for each later i it
                                            // rewrites FreeRims[i + 1] to start at FreeNodes[i].
                                            // Each rewritten rim ends on X val at EndNode's
                                            // latitude when the new point is south of EndNode,
                                            // else FirstNode's. Example: index 1 puts the new rim
                                            // in slot 1, then rewrites slot 2 from the new point
                                            // and slot 3 from FreeNodes[2].
                                            for (var i = 0; i < FreeLine.FreeNodes.Count; i++)
                                            {
                                                if (i == index)
                                                {
                                                    addRim.Add(utmPoint);
                                                    addRim.Add(uNode);
                                                    FreeLine.FreeRims.Insert(i, addRim);
                                                    nRime.Add(utmPoint);
                                                    nRime.Add(ConvertUtil.ToBdPos(val, GlobalUtil.GetLatByLonAndRimX(val,
                                                        addPos.Lat < FreeLine.EndNode.Lat ? FreeLine.EndNode.Lat : FreeLine.FirstNode.Lat)).GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;

                                                }
                                                else if (i > index)
                                                {
                                                    nRime = new List<UTMPos>();
                                                    var curNode = FreeLine.FreeNodes[i].GetUTMPos();
                                                    nRime.Add(curNode);
                                                    nRime.Add(ConvertUtil.ToBdPos(val, GlobalUtil.GetLatByLonAndRimX(val,
                                                        addPos.Lat < FreeLine.EndNode.Lat ? FreeLine.EndNode.Lat : FreeLine.FirstNode.Lat)).GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                            }

                                            // Each overlap with more than index Rim flags has
                                            // Vertex[index] moved to the node the new point was
                                            // placed before.
                                            if (FreeLine.Overlaps != null)
                                            {
                                                //修改航段&航带新加入点后对应重叠线起点
                                                foreach (var data in FreeLine.Overlaps.Where(data => data.Rim.Count > index))
                                                {
                                                    data.Vertex[index] = uNode;
                                                }
                                            }

                                            // v is the FreePoints entry at exactly the first
                                            // node's X and, within double.Epsilon, the matched
                                            // node's Y; n stays null when there is none.
                                            var v = FreeLine.FreePoints.Find(
                                                w => w.Pos.GetUTMPos().X == firstUtm.X &&
                                                     Math.Abs(w.Pos.GetUTMPos().Y - uNode.Y) < double.Epsilon);
                                            var n = v?.Pos;
                                            // When a NavPoints entry ends at n, its End becomes
                                            // addPos and the first entry ending at addPos gets the
                                            // old end back. First takes the earliest match, so if
                                            // an earlier entry already ends at addPos, as
                                            // NavPoints[0] does after the IntEq branch, that entry
                                            // receives end. Any compares UTM positions, the two
                                            // later lookups use ==.
                                            if (FreeLine.NavPoints.Any(w => w.End.GetUTMPos() == n?.GetUTMPos()))
                                            {
                                                var end = FreeLine.NavPoints.First(w => w.End.GetUTMPos() == n.GetUTMPos()).End;
                                                FreeLine.NavPoints.First(w => w.End == n).End = addPos;
                                                FreeLine.NavPoints.First(w => w.End == addPos).End = end;
                                            }

                                            // v's position enters NeedWide with its Width, or 0
                                            // when its CollectorType is 5.
                                            if (v != null)
                                            {
                                                FreeLine.NeedWide.Add(v.Pos, v.CollectorType != 5 ? v.Width : 0);
                                            }

                                            // The attachment is appended at the end of Attachs,
                                            // not at index, with "0" for both values.
                                            FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                                "0", "0", !FreeLine.IsNorthSouthDirection));

                                            // Overlap geometry is rebuilt only when val differs
                                            // from both the first and the end node's X; at either
                                            // end no new overlap is made.
                                            if (Math.Abs(val - firstUtm.X) > 0 && Math.Abs(val - endUtm.X) > 0)
                                            {
                                                // temAddPos is the point on X val at the latitude
                                                // derived from the matched node's latitude.
                                                var temAddPos = ConvertUtil.ToBdPos(val, GlobalUtil
                                                    .GetLatByLonAndRimX(val, node.Lat))
                                                    .GetUTMPos();

                                                //航段起点
                                                var wNow = FreeLine.NeedWide
                                                    .First(w => Math.Abs(w.Key.GetUTMPos().X - uNode.X) < double.Epsilon);
                                                // krAdd comes from GetKRByStartEnd(new point,
                                                // temAddPos). The offset formula runs only when
                                                // krAdd - 90 reaches double.Epsilon: for krAdd 120
                                                // and an X gap of 10, nbAdd = temAddPos.X +
                                                // sqrt(14401) / 120 * 10, about temAddPos.X +
                                                // 10.0003; for krAdd 45, nbAdd is just temAddPos.X.
                                                var krAdd = MathHelper.GetKRByStartEnd(utmPoint, temAddPos);
                                                var nbAdd = krAdd - 90 < double.Epsilon
                                                    ? temAddPos.X
                                                    : (temAddPos.X + Math.Sqrt(1 + krAdd * krAdd) / krAdd *
                                                        Math.Abs(utmPoint.X - temAddPos.X));

                                                // edge is a new list with addRim's entries, so
                                                // changes to edge leave the list inserted into
                                                // FreeRims as it is.
                                                var edge = new List<UTMPos>(addRim);
                                                // p1 shifts the matched node's X by nbAdd minus the
                                                // new point's X and keeps its Y; p2 takes half of
                                                // (new point X + nbAdd - temAddPos.X) on the new
                                                // point's Y. They are the control points of the
                                                // curve from the new point to temAddPos, planned at
                                                // the matched node's absolute NeedWide width.
                                                var p1 = new UTMPos(uNode.X + nbAdd - utmPoint.X, uNode.Y);
                                                var p2 = new UTMPos((utmPoint.X + nbAdd - temAddPos.X) / 2d, utmPoint.Y);
                                                var temPoints = RoutePlanner.PlanCurvRoadPointList(utmPoint, temAddPos,
                                                    p1, p2, Math.Abs(wNow.Value));

                                                //航段终点
                                                var wThis = FreeLine.NeedWide.First(w => IntEq(w.Key.GetUTMPos().X, val));
                                                // krEnd is taken in the reverse direction and nbEnd
                                                // follows the same rule around the new point's X.
                                                var krEnd = MathHelper.GetKRByStartEnd(temAddPos, utmPoint);
                                                var nbEnd = krEnd - 90 < double.Epsilon
                                                    ? utmPoint.X
                                                    : (utmPoint.X + Math.Sqrt(1 + krEnd * krEnd) / krEnd *
                                                        Math.Abs(temAddPos.X - utmPoint.X));
                                                // edEnds is the Vertex list of the first overlap
                                                // whose first vertex X lies within double.Epsilon of
                                                // val; First throws if none matches.
                                                var edEnds =
                                                    FreeLine.Overlaps
                                                        .First(w => Math.Abs(w.Vertex.First().X - val) < double.Epsilon)
                                                        .Vertex;

                                                // dx is the absolute NeedWide width at val. e0 adds
                                                // dx when IntMt(nbEnd, val) holds and subtracts it
                                                // otherwise: with val 100, nbEnd equal to
                                                // temAddPos.X and dx 5, e0 is 105 or 95. e1 does the
                                                // same around the new point's X, and p3 and p4 are
                                                // placed on edEnds and edge.
                                                var dx = Math.Abs(wThis.Value);
                                                var e0 = val + nbEnd - temAddPos.X - dx * (IntMt(nbEnd, val) ? -1 : 1);
                                                var p3  = GlobalUtil.GetUtmPosByUtmX(val, e0, edEnds);
                                                var e1 = utmPoint.X + nbEnd - temAddPos.X - dx * (IntMt(nbEnd, utmPoint.X) ? -1 : 1);
                                                var p4 = GlobalUtil.GetUtmPosByUtmX(utmPoint.X, e1, edge);
                                                // p5 is the second control point, halved by the same
                                                // rule as p2, and path is the curve from p3 to
                                                // temAddPos at width dx.
                                                var p5 = new UTMPos((p3.X + nbEnd - temAddPos.X) / 2d, p3.Y);
                                                var path = RoutePlanner.PlanCurvRoadPointList(p3, temAddPos, p5, p4, Math.Abs(dx));

                                                // Both edge lines are built with mode 2, as in the
                                                // other north-south paths, then closed with their
                                                // end points.
                                                var edgeEnd = GlobalUtil.GetUtmPosLine(p3, temAddPos, 2, dx);
                                                var edgeStr = GlobalUtil.GetUtmPosLine(p4, utmPoint, 2, dx);
                                                edgeEnd.Add(temAddPos);
                                                edgeStr.Add(utmPoint);
                                                // When the new point lies north of the matched node
                                                // the two lines swap roles; ToList gives each its
                                                // own list during the swap.
                                                if (addPos.Lat > node.Lat)
                                                {
                                                    var temp = edgeEnd.ToList();
                                                    edgeEnd = edgeStr.ToList();
                                                    edgeStr = temp;
                                                }

                                                // A three-vertex edEnds first removes the overlap
                                                // whose second vertex has positive X and temAddPos's
                                                // Y; edEnds still refers to its list afterwards and
                                                // is passed on below. A FindIndex result of -1 would
                                                // make RemoveAt throw.
                                                if (edEnds.Count == 3)
                                                {
                                                    FreeLine.Overlaps.RemoveAt(FreeLine.Overlaps.FindIndex(w =>
                                                        w.Vertex[1].X > 0 && Math.Abs(w.Vertex[1].Y - temAddPos.Y) < double.Epsilon));
                                                }

                                                // The new overlap bundles both edges, both offsets
                                                // and widths, both kr values less 90, the new rim,
                                                // both curves and the last rewritten rim nRime, and
                                                // is appended to Overlaps.
                                                var newData = ConvertUtil.CreateOverlapFreeLine(
                                                    edge, edEnds, nbAdd, nbEnd, Math.Abs(wNow.Value),
                                                    Math.Abs(wThis.Value), edgeStr, edgeEnd, krAdd - 90,
                                                    krEnd - 90, addRim, path, temPoints, nRime);
                                                FreeLine.Overlaps.Add(newData);
                                            }

                                            // The new waypoint is appended with Sn one above the
                                            // current maximum; its final number comes from the
                                            // renumbering after the branches.
                                            if (FreeLine.FreePoints != null)
                                            {
                                                var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                                FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                                    ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                                    FreeLine.WorkType, "0", "0"));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With a single node the point is appended as the second node:
                                    // a TaskCmd, a zero NeedWide width and an attachment are
                                    // added, and FreeNodes gets it at index 1.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        "0", "0", !FreeLine.IsNorthSouthDirection));

                                    FreeLine.FreeNodes.Insert(1, addPos);
                                    // Rim 0 is rebuilt from the two nodes' X values with the new
                                    // point's Y on both ends; the changed rimStart and rimEnd are
                                    // stored back into FreeRims[0].
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    var rimEnd = FreeLine.FreeRims[0][1];
                                    rimStart.X = ConvertUtil.ToBdPos(FreeLine.FreeNodes[0]).GetUTMPos().X;
                                    rimEnd.X = ConvertUtil.ToBdPos(FreeLine.FreeNodes[1]).GetUTMPos().X;
                                    rimStart.Y = addPos.GetUTMPos().Y;
                                    rimEnd.Y = addPos.GetUTMPos().Y;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreeRims[0][1] = rimEnd;
                                    
                                    // When EndNode's longitude differs from the new point's, the
                                    // old end becomes the start and the new point the end, and
                                    // NavPoints[0] is then set to that pair.
                                    if (FreeLine.EndNode != null && Math.Abs(FreeLine.EndNode.Lon - addPos.Lon) > double.Epsilon)
                                    {
                                        FreeLine.FirstNode = FreeLine.EndNode;
                                        FreeLine.EndNode = addPos;
                                    }

                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                }

                                // Leaves the switch; control continues to the renumbering.
                                break;
                            }
                            case false:
                            {
                                // Same range test as the increasing case.
                                if (IntLe(firstUtm.X, utmPoint.X) || IntGe(endUtm.X, utmPoint.X))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }
                                
                                //获得新添加点下一个位置开始计算宽度重叠点的横坐标
                                double val;
                                // Here the end node's X is compared: a match rebuilds EndNode from
                                // GetItemByNodeX(null) and points NavPoints[0] at the new point;
                                // otherwise FirstNode is rebuilt from GetItemByNodeX(0) and
                                // NavPoints[1] is chained on.
                                if (IntEq(endUtm.X, utmPoint.X))
                                {
                                    var node = GetItemByNodeX(null);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(node.Key, GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    var node = GetItemByNodeX(0);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(node.Key, GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // Same south/north split into EditSpecialCases as in the
                                // increasing case.
                                if (addPos.Lat < Math.Min(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                                
                                if (addPos.Lat > Math.Max(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                // With several nodes this case inserts nothing: it only moves the
                                // first point of each rim to that rim's X at the latitude derived
                                // from the picked node's latitude. FreeNodes, FreePoints, NeedWide
                                // and Attachs keep their entries, though renumbering still runs.
                                if (nodes > 1)
                                {
                                    var node = firstUtm.X.CompareTo(endUtm.X) > 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().X, utmPoint.X))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().X, utmPoint.X));

                                    if (node != null)
                                    {
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            var utmPos = FreeLine.FreeRims[i].First();
                                            var newPos = ConvertUtil.ToBdPos(utmPos.X, GlobalUtil.GetLatByLonAndRimX(utmPos.X, node.Lat)).GetUTMPos();
                                            FreeLine.FreeRims[i][0] = newPos;
                                        }
                                    }
                                }
                                else
                                {
                                    // With one node the point becomes FirstNode at index 0 of
                                    // FreeNodes and FreePoints, with Sn one above the old maximum
                                    // until renumbering puts it first.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FirstNode = addPos;
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.FreeNodes.Insert(0, addPos);
                                    // rimStart takes the new point's X; IsIncrement is false
                                    // inside this case, so its Y is set from addPos.Lon.
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    rimStart.X = utmPoint.X;
                                    rimStart.Y = FreeLine.IsIncrement ? addPos.Lat : addPos.Lon;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    // FreePoints and Attachs both get the new entry at the front,
                                    // as FreeNodes did.
                                    FreeLine.FreePoints.Insert(0, ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    FreeLine.Attachs.Insert(0, ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        "0", "0", !FreeLine.IsNorthSouthDirection));
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        switch (FreeLine.IsIncrement)
                        {
                            case true:
                            {
                                // East-west lines apply the range test on UTM Y.
                                if (IntLe(firstUtm.Y, utmPoint.Y) || IntGe(endUtm.Y, utmPoint.Y))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的纵坐标
                                double val;
                                // GetItemByNodeY's pair supplies val; the position is built from
                                // GetLatByLonAndRimY(node.Value, node.Key) and node.Key, in that
                                // order. A match on the first node's Y rebuilds FirstNode and
                                // points NavPoints[0] at the new point.
                                if (IntEq(firstUtm.Y, utmPoint.Y))
                                {
                                    var node = GetItemByNodeY(0);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    // Otherwise GetItemByNodeY(null) rebuilds EndNode and
                                    // NavPoints[1] is chained on from NavPoints[0].End.
                                    var node = GetItemByNodeY(null);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // The split here is by longitude, with the flags reversed from the
                                // north-south branches: west of both ends passes null, east of
                                // both passes true.
                                if (addPos.Lon < Math.Min(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                if (addPos.Lon > Math.Max(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                            
                                if (nodes > 1)
                                {
                                    // IntGt is used when the first node's Y is below the end
                                    // node's, IntLt otherwise.
                                    var node = firstUtm.Y.CompareTo(endUtm.Y) < 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().Y, utmPoint.Y))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().Y, utmPoint.Y));

                                    if (node != null)
                                    {
                                        var uNode = node.GetUTMPos();
                                        var index = -1;
                                        // The rim must start exactly at the node's Y and end
                                        // exactly at val.
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            if (Math.Abs(FreeLine.FreeRims[i].First().Y - uNode.Y) > 0 ||
                                                Math.Abs(FreeLine.FreeRims[i].Last().Y - val) > 0) continue;
                                            index = i;
                                            break;
                                        }

                                        if (index != -1)
                                        {
                                            FreeLine.FreeNodes.Insert(index, addPos);
                                            var addRim = new List<UTMPos>();
                                            var nRime = new List<UTMPos>();
                                            // Same splice as the north-south case, but each
                                            // rewritten rim ends at the position built from val
                                            // and the longitude of EndNode, when the first Y is
                                            // below the end Y, or of FirstNode.
                                            for (var i = 0; i < FreeLine.FreeNodes.Count; i++)
                                            {
                                                if (i == index)
                                                {
                                                    addRim.Add(utmPoint);
                                                    addRim.Add(uNode);
                                                    FreeLine.FreeRims.Insert(i, addRim);
                                                    nRime.Add(utmPoint);
                                                    nRime.Add(ConvertUtil.ToBdPos(
                                                            firstUtm.Y.CompareTo(endUtm.Y) < 0
                                                                ? FreeLine.EndNode.Lon
                                                                : FreeLine.FirstNode.Lon, val)
                                                        .GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                                else if (i > index)
                                                {
                                                    nRime = new List<UTMPos>();
                                                    var curNode = FreeLine.FreeNodes[i].GetUTMPos();
                                                    nRime.Add(curNode);
                                                    nRime.Add(ConvertUtil.ToBdPos(firstUtm.Y.CompareTo(endUtm.Y) < 0
                                                            ? FreeLine.EndNode.Lon
                                                            : FreeLine.FirstNode.Lon, val)
                                                        .GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                            }

                                            // Here every overlap gets Vertex[index] = uNode, with
                                            // no filter on list length.
                                            if (FreeLine.Overlaps != null)
                                            {
                                                //修改航段&航带新加入点后对应重叠线起点
                                                foreach (var data in FreeLine.Overlaps)
                                                {
                                                    data.Vertex[index] = uNode;
                                                }
                                            }

                                            // The new point's NeedWide width is 0 when
                                            // Param.WorkType equals Consts.WTKK and Param.Interval
                                            // otherwise.
                                            FreeLine.NeedWide.Add(addPos, FreeLine.Param.WorkType == Consts.WTKK ? 0 : FreeLine.Param.Interval);
                                            FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                                "0", "0", !FreeLine.IsNorthSouthDirection));

                                            // v matches exactly the first node's Y and, within
                                            // double.Epsilon, the matched node's X.
                                            var v = FreeLine.FreePoints.Find(
                                                w => w.Pos.GetUTMPos().Y == firstUtm.Y &&
                                                     Math.Abs(w.Pos.GetUTMPos().X - uNode.X) < double.Epsilon);
                                            var n = v?.Pos;
                                            // Same End swap on NavPoints as in the north-south
                                            // branch, with the same earliest-match behaviour of
                                            // First.
                                            if (FreeLine.NavPoints.Any(w => w.End.GetUTMPos() == n?.GetUTMPos()))
                                            {
                                                var end = FreeLine.NavPoints.First(w => w.End.GetUTMPos() == n.GetUTMPos()).End;
                                                FreeLine.NavPoints.First(w => w.End == n).End = addPos;
                                                FreeLine.NavPoints.First(w => w.End == addPos).End = end;
                                            }

                                            if (v != null)
                                            {
                                                FreeLine.NeedWide.Add(v.Pos, v.CollectorType != 5 ? v.Width : 0);
                                            }

                                            //不等于第一条宽度线及最后一条宽度线
                                            if (Math.Abs(val - firstUtm.Y) > 0 && Math.Abs(val - endUtm.Y) > 0)
                                            {
                                                // temAddPos is built from node.Lat and val.
                                                var temAddPos = ConvertUtil.ToBdPos(node.Lat, val).GetUTMPos();

                                                //将航带终点处点宽度小的端点挪至二宽度处
                                                var wNow = FreeLine.NeedWide
                                                    .First(w => Math.Abs(w.Key.GetUTMPos().Y - uNode.Y) < double.Epsilon);
                                                // The offset formula runs only for krAdd above -90
                                                // and at most 90. For krAdd 90 and an X gap of 10 it
                                                // adds sqrt(8101) / 90 * 10, about 10.0006; outside
                                                // that range nbAdd is temAddPos.Y. A krAdd of 0 lies
                                                // inside the range and divides by zero, which in
                                                // double arithmetic yields an infinite or NaN
                                                // offset.
                                                var krAdd = MathHelper.GetKRByStartEnd(utmPoint, temAddPos);
                                                var nbAdd = krAdd <= 90 && krAdd > -90
                                                    ? (temAddPos.Y + Math.Sqrt(1 + krAdd * krAdd) / krAdd *
                                                        Math.Abs(utmPoint.X - temAddPos.X))
                                                    : temAddPos.Y;

                                                // edge copies addRim; p1 and p2 are the control
                                                // points for temPoints, planned at the matched
                                                // node's absolute NeedWide width.
                                                var edge = new List<UTMPos>(addRim);
                                                var p1 = new UTMPos(uNode.X + nbAdd - utmPoint.Y, uNode.X);
                                                var p2 = new UTMPos((utmPoint.X + nbAdd - temAddPos.Y) / 2d, utmPoint.Y);
                                                var temPoints = RoutePlanner.PlanCurvRoadPointList(utmPoint, temAddPos,
                                                    p1, p2, Math.Abs(wNow.Value));

                                                //航带起点将终点处悬挂坐标恢复至一条线上
                                                var wThis = FreeLine.NeedWide.First(w => IntEq(w.Key.GetUTMPos().Y, val));
                                                // krEnd and nbEnd follow the same range rule around
                                                // the new point's Y.
                                                var krEnd = MathHelper.GetKRByStartEnd(temAddPos, utmPoint);
                                                var nbEnd = krEnd <= 90 && krEnd > -90
                                                    ? (utmPoint.Y + Math.Sqrt(1 + krEnd * krEnd) / krEnd *
                                                        Math.Abs(temAddPos.X - utmPoint.X))
                                                    : utmPoint.Y;
                                                // Vertex list of the first overlap whose first
                                                // vertex Y is within double.Epsilon of val.
                                                var edEnds =
                                                    FreeLine.Overlaps.First(
                                                            w => Math.Abs(w.Vertex.First().Y - val) < double.Epsilon)
                                                        .Vertex;
                                                // e0 and e1 add or subtract dx by IntMt just as in
                                                // the north-south branch, now on Y, and p3 and p4
                                                // are placed with GetUtmPosByUtmY.
                                                var dx = Math.Abs(wThis.Value);
                                                var e0 = val + nbEnd - temAddPos.Y - dx * (IntMt(nbEnd, val) ? -1 : 1);
                                                var p3 = GlobalUtil.GetUtmPosByUtmY(val, e0, edEnds);
                                                var e1 = utmPoint.Y + nbEnd - temAddPos.Y -
                                                         dx * (IntMt(nbEnd, utmPoint.Y) ? -1 : 1);
                                                var p4 = GlobalUtil.GetUtmPosByUtmY(utmPoint.Y, e1, edge);
                                                var p5 = new UTMPos((p3.X + nbEnd - temAddPos.Y) / 2d, p3.Y);
                                                var path = RoutePlanner.PlanCurvRoadPointList(p3, temAddPos, p5, p4,
                                                    Math.Abs(dx));

                                                // Edge lines use mode 1 in the east-west branches.
                                                var edgeEnd = GlobalUtil.GetUtmPosLine(p3, temAddPos, 1, dx);
                                                var edgeStr = GlobalUtil.GetUtmPosLine(p4, utmPoint, 1, dx);
                                                edgeStr.Add(utmPoint);
                                                edgeEnd.Add(temAddPos);
                                                // The swap is decided by longitude: a new point east
                                                // of the matched node exchanges edgeEnd and edgeStr.
                                                if (addPos.Lon > node.Lon)
                                                {
                                                    var temp = edgeEnd.ToList();
                                                    edgeEnd = edgeStr.ToList();
                                                    edgeStr = temp;
                                                }

                                                // With three vertices in edEnds, the overlap whose
                                                // second vertex has positive Y and temAddPos's X is
                                                // removed first.
                                                if (edEnds.Count == 3)
                                                {
                                                    FreeLine.Overlaps.RemoveAt(FreeLine.Overlaps.FindIndex(w =>
                                                        w.Vertex[1].Y > 0 &&
                                                        Math.Abs(w.Vertex[1].X - temAddPos.X) < double.Epsilon));
                                                }

                                                // Same bundle as in the north-south case, appended
                                                // to Overlaps.
                                                var newData = ConvertUtil.CreateOverlapFreeLine(edge, edEnds, nbAdd,
                                                    nbEnd, Math.Abs(wNow.Value), Math.Abs(wThis.Value), edgeStr, edgeEnd, krAdd - 90,
                                                    krEnd - 90, addRim, path, temPoints, nRime);
                                                FreeLine.Overlaps.Add(newData);
                                            }

                                            // Appended with the next Sn above the current maximum.
                                            if (FreeLine.FreePoints != null)
                                            {
                                                var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                                FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                                    ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                                    FreeLine.WorkType, "0", "0"));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Single-node case: the point is appended and inserted as the
                                    // second node, as in the north-south counterpart.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NeedWide.Add(addPos, 0d);
                                    FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        "0", "0", !FreeLine.IsNorthSouthDirection));
                                    
                                    FreeLine.FreeNodes.Insert(1, addPos);
                                    // Rim 0 here stores the new point's Y in X on both ends and
                                    // the two nodes' UTM X values in Y.
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    var rimEnd = FreeLine.FreeRims[0][1];
                                    rimStart.X = addPos.GetUTMPos().Y;
                                    rimEnd.X = addPos.GetUTMPos().Y;
                                    rimStart.Y = ConvertUtil.ToBdPos(FreeLine.FreeNodes[0]).GetUTMPos().X;
                                    rimEnd.Y = ConvertUtil.ToBdPos(FreeLine.FreeNodes[1]).GetUTMPos().X;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreeRims[0][1] = rimEnd;

                                    // Ends are swapped when EndNode's latitude differs from the
                                    // new point's.
                                    if (FreeLine.EndNode != null && Math.Abs(FreeLine.EndNode.Lat - addPos.Lat) > double.Epsilon)
                                    {
                                        FreeLine.FirstNode = FreeLine.EndNode;
                                        FreeLine.EndNode = addPos;
                                    }

                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    // Unlike the north-south single-node case, a NavPoints entry
                                    // converted from the first two nodes is inserted at index 1.
                                    FreeLine.NavPoints.Insert(1, ConvertUtil.ConvertPos(new List<AbsPos>
                                    {
                                        FreeLine.FreeNodes[0],
                                        FreeLine.FreeNodes[1]
                                    }).First());
                                }

                                break;
                            }
                            case false:
                            {
                                // Same Y range test as the increasing east-west case.
                                if (IntLe(firstUtm.Y, utmPoint.Y) || IntGe(endUtm.Y, utmPoint.Y))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的纵坐标
                                double val;
                                // Unlike the north-south decreasing case, a match on the end
                                // node's Y reads GetItemByNodeY(0) and rebuilds EndNode, and
                                // NavPoints[0] then runs from FirstNode to that EndNode.
                                if (IntEq(endUtm.Y, utmPoint.Y))
                                {
                                    var node = GetItemByNodeY(0);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                }
                                else
                                {
                                    // Otherwise GetItemByNodeY(null) rebuilds FirstNode and
                                    // NavPoints[1] is chained from NavPoints[0].End.
                                    var node = GetItemByNodeY(null);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // Longitude split as in the increasing east-west case.
                                if (addPos.Lon < Math.Min(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                if (addPos.Lon > Math.Max(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                            
                                if (nodes > 1)
                                {
                                    //把新添加点是最初始点默认为起点，计算需要修改的边界对应重叠点，修改重叠点位置
                                    var node = firstUtm.Y.CompareTo(endUtm.Y) < 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().Y, utmPoint.Y))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().Y, utmPoint.Y));
                                    // Each rim's first point is moved to that rim's Y, with the
                                    // position derived from the picked node's longitude; nothing
                                    // is inserted.
                                    if (node != null)
                                    {
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            var utmPos = FreeLine.FreeRims[i].First();
                                            var newPos = ConvertUtil
                                                .ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Lon, utmPos.Y), utmPos.Y)
                                                .GetUTMPos();
                                            FreeLine.FreeRims[i][0] = newPos;
                                        }
                                    }
                                }
                                else
                                {
                                    // Single node: the point becomes FirstNode at the front of
                                    // FreeNodes, FreePoints and Attachs.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FirstNode = addPos;
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.FreeNodes.Insert(0, addPos);
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    // rimStart.X takes the new point's Y; IsIncrement is false
                                    // here, so rimStart.Y comes from addPos.Lat.
                                    rimStart.X = utmPoint.Y;
                                    rimStart.Y =
                                        FreeLine.IsIncrement ? addPos.Lon : addPos.Lat;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreePoints.Insert(0, ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    FreeLine.Attachs.Insert(0, ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        "0", "0", !FreeLine.IsNorthSouthDirection));
                                }

                                break;
                            }
                        }
                    }
                }

                //重排航线序号
                var minSeq = FreeLine.FreePoints.Min(t => t.Sn);
                // Numbers restart one above the old minimum in list order, so Sn values 3, 7, 5
                // become 4, 5, 6 and front-inserted points end up numbered first. Min throws
                // InvalidOperationException when FreePoints is empty.
                for (var i = 1; i <= FreeLine.FreePoints.Count; i++)
                {
                    FreeLine.FreePoints[i - 1].Sn = ++minSeq;
                }
            }
            else if (res == false)
            {
                //手动输入点进行添加
                var wp = new WinPathAdd(true)
                {
                    Owner = Application.Current.MainWindow
                };
                // WinPathAdd(true) collects the coordinates by hand; any result other than true
                // ends the click.
                var dw = wp.ShowDialog();
                if (dw != true) return;
                // From here the steps repeat the map-picked branch, except that attachments carry
                // wp.ZobPitch instead of "0".
                var addPos = ConvertUtil.ToBdPos(wp.Lng, wp.Lat);
                // Same UTM duplicate check against FreePoints as for a picked point.
                if (FreeLine.FreePoints.Any(pos => pos.Pos.GetUTMPos().Equals(addPos.GetUTMPos())))
                {
                    UiHelper.ShowMessageBox("该点位置与其他点位置相同，不能操作添加！");
                    return;
                }

                // Empty line: the point becomes both ends and the only node, and NavPoints[0] runs
                // from it to itself; FreePoints is left unchanged.
                if (FreeLine.FirstNode == null || FreeLine.EndNode == null)
                {
                    FreeLine.EndNode = addPos;
                    FreeLine.FirstNode = addPos;
                    FreeLine.FreeNodes.Add(addPos);
                    FreeLine.NavPoints[0].Prev = addPos;
                    FreeLine.NavPoints[0].End = addPos;
                }
                else
                {
                    //如果添加的经纬度和最北点/最南/最西/最东点的经纬度相同则返回
                    if (FreeLine.FirstNode.GetUTMPos().Equals(addPos.GetUTMPos()) ||
                        FreeLine.EndNode.GetUTMPos().Equals(addPos.GetUTMPos()))
                    {
                        UiHelper.ShowMessageBox("该点位置与航线起/终点相同，不能操作添加！");
                        return;
                    }

                    //如果添加的经纬度比航段北部边界位置更北或者比南部边界位置靠南
                    var nodes = FreeLine.FreeNodes.Count;
                    var utmPoint = addPos.GetUTMPos();
                    var firstUtm = FreeLine.FirstNode.GetUTMPos();
                    var endUtm = FreeLine.EndNode.GetUTMPos();

                    // North-south lines test UTM X, east-west lines UTM Y.
                    if (FreeLine.IsNorthSouthDirection)
                    {
                        switch (FreeLine.IsIncrement)
                        {
                            case true:
                            {
                                // Rejected when IntLe holds against the first node's X or IntGe
                                // against the end node's X.
                                if (IntLe(firstUtm.X, utmPoint.X) || IntGe(endUtm.X, utmPoint.X))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的横坐标
                                double val;
                                // A point on the first node's X rebuilds FirstNode from
                                // GetItemByNodeX(0) and makes NavPoints[0] end at the new point.
                                if (IntEq(firstUtm.X, utmPoint.X)) //与第一个横坐标一样
                                {
                                    var node = GetItemByNodeX(0);
                                    val = node.Key;
                                    FreeLine.FirstNode = ConvertUtil.ToBdPos(node.Key,
                                        GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    // Otherwise EndNode is rebuilt from GetItemByNodeX(null) and
                                    // NavPoints[1] is chained on.
                                    var node = GetItemByNodeX(null);
                                    val = node.Key;
                                    FreeLine.EndNode = ConvertUtil.ToBdPos(node.Key,
                                        GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // South of both ends goes to EditSpecialCases with true, north of
                                // both with null; break still leads to the renumbering.
                                if (addPos.Lat < Math.Min(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                                
                                if (addPos.Lat > Math.Max(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                if (nodes > 1)
                                {
                                    // The node ahead of the new point is found with IntLt or IntGt
                                    // depending on whether X falls from first to end node.
                                    var node = firstUtm.X.CompareTo(endUtm.X) > 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().X, utmPoint.X))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().X, utmPoint.X));

                                    if (node != null)
                                    {
                                        var uNode = node.GetUTMPos();
                                        var index = -1;
                                        // Exact X match on rim start and on val at rim end; no
                                        // match skips the splice.
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            if (Math.Abs(FreeLine.FreeRims[i].First().X - uNode.X) > 0 ||
                                                Math.Abs(FreeLine.FreeRims[i].Last().X - val) > 0) continue;
                                            index = i;
                                            break;
                                        }

                                        if (index != -1)
                                        {
                                            // Spliced in ahead of the matched node, with the same
                                            // rim rewriting as in the picked branch.
                                            FreeLine.FreeNodes.Insert(index, addPos);
                                            var addRim = new List<UTMPos>();
                                            var nRime = new List<UTMPos>();
                                            for (var i = 0; i < FreeLine.FreeNodes.Count; i++)
                                            {
                                                if (i == index)
                                                {
                                                    addRim.Add(utmPoint);
                                                    addRim.Add(uNode);
                                                    FreeLine.FreeRims.Insert(i, addRim);
                                                    nRime.Add(utmPoint);
                                                    nRime.Add(ConvertUtil.ToBdPos(val, GlobalUtil.GetLatByLonAndRimX(val,
                                                        addPos.Lat < FreeLine.EndNode.Lat ? FreeLine.EndNode.Lat : FreeLine.FirstNode.Lat)).GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                                else if (i > index)
                                                {
                                                    nRime = new List<UTMPos>();
                                                    var curNode = FreeLine.FreeNodes[i].GetUTMPos();
                                                    nRime.Add(curNode);
                                                    nRime.Add(ConvertUtil.ToBdPos(val, GlobalUtil.GetLatByLonAndRimX(val,
                                                        addPos.Lat < FreeLine.EndNode.Lat ? FreeLine.EndNode.Lat : FreeLine.FirstNode.Lat)).GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                            }

                                            // Only overlaps with more than index Rim flags have
                                            // Vertex[index] moved.
                                            if (FreeLine.Overlaps != null)
                                            {
                                                //修改航段&航带新加入点后对应重叠线起点
                                                foreach (var data in FreeLine.Overlaps.Where(data => data.Rim.Count > index)) 
                                                {
                                                    data.Vertex[index] = uNode;
                                                }
                                            }

                                            // v is the FreePoints entry at the first node's exact
                                            // X and the matched node's Y within double.Epsilon.
                                            var v = FreeLine.FreePoints.Find(
                                                w => w.Pos.GetUTMPos().X == firstUtm.X &&
                                                     Math.Abs(w.Pos.GetUTMPos().Y - uNode.Y) < double.Epsilon);
                                            var n = v?.Pos;
                                            // Same NavPoints End swap as in the picked branch.
                                            if (FreeLine.NavPoints.Any(w => w.End.GetUTMPos() == n?.GetUTMPos()))
                                            {
                                                var end = FreeLine.NavPoints.First(w => w.End.GetUTMPos() == n.GetUTMPos()).End;
                                                FreeLine.NavPoints.First(w => w.End == n).End = addPos;
                                                FreeLine.NavPoints.First(w => w.End == addPos).End = end;
                                            }

                                            if (v != null)
                                            {
                                                FreeLine.NeedWide.Add(v.Pos, v.CollectorType != 5 ? v.Width : 0);
                                            }

                                            // Attachment appended with the pitch typed into
                                            // WinPathAdd.
                                            FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                                wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));


                                            // New overlap geometry is built only when val differs
                                            // from both end nodes' X.
                                            if (Math.Abs(val - firstUtm.X) > 0 && Math.Abs(val - endUtm.X) > 0)
                                            {
                                                var temAddPos = ConvertUtil.ToBdPos(val, GlobalUtil
                                                    .GetLatByLonAndRimX(val, node.Lat))
                                                    .GetUTMPos();

                                                //航段起点
                                                var wNow = FreeLine.NeedWide
                                                    .First(w => Math.Abs(w.Key.GetUTMPos().X - uNode.X) < double.Epsilon);
                                                // Same offset rule as in the picked branch: krAdd
                                                // 100 with an X gap of 4 gives temAddPos.X +
                                                // sqrt(10001) / 100 * 4, about 4.0002 added.
                                                var krAdd = MathHelper.GetKRByStartEnd(utmPoint, temAddPos);
                                                var nbAdd = krAdd - 90 < double.Epsilon
                                                    ? temAddPos.X
                                                    : (temAddPos.X + Math.Sqrt(1 + krAdd * krAdd) / krAdd *
                                                        Math.Abs(utmPoint.X - temAddPos.X));

                                                var edge = new List<UTMPos>(addRim);
                                                // p1 and p2 steer the curve from the new point to
                                                // temAddPos at the matched node's absolute width.
                                                var p1 = new UTMPos(uNode.X + nbAdd - utmPoint.X, uNode.Y);
                                                var p2 = new UTMPos((utmPoint.X + nbAdd - temAddPos.X) / 2d, utmPoint.Y);
                                                var temPoints = RoutePlanner.PlanCurvRoadPointList(utmPoint, temAddPos,
                                                    p1, p2, Math.Abs(wNow.Value));

                                                //航段终点
                                                var wThis = FreeLine.NeedWide.First(w => IntEq(w.Key.GetUTMPos().X, val));
                                                // Reverse-direction kr and offset around the new
                                                // point's X.
                                                var krEnd =
                                                    MathHelper.GetKRByStartEnd(temAddPos,
                                                        utmPoint); //两个悬挂坐标之间的航线斜率 c
                                                var nbEnd = krEnd - 90 < double.Epsilon
                                                    ? utmPoint.X
                                                    : (utmPoint.X + Math.Sqrt(1 + krEnd * krEnd) / krEnd *
                                                        Math.Abs(temAddPos.X - utmPoint.X));
                                                // First overlap whose first vertex X lies within
                                                // double.Epsilon of val.
                                                var edEnds =
                                                    FreeLine.Overlaps
                                                        .First(w => Math.Abs(w.Vertex.First().X - val) < double.Epsilon)
                                                        .Vertex;
                                                
                                                // e0 and e1 flip the sign of dx by IntMt: with val
                                                // 50, nbEnd equal to temAddPos.X and dx 2, e0 is 52
                                                // or 48.
                                                var dx = Math.Abs(wThis.Value);
                                                var e0 = val + nbEnd - temAddPos.X - dx * (IntMt(nbEnd, val) ? -1 : 1);
                                                var p3  = GlobalUtil.GetUtmPosByUtmX(val, e0, edEnds);
                                                var e1 = utmPoint.X + nbEnd - temAddPos.X - dx * (IntMt(nbEnd, utmPoint.X) ? -1 : 1);
                                                var p4 = GlobalUtil.GetUtmPosByUtmX(utmPoint.X, e1, edge);
                                                var p5 = new UTMPos((p3.X + nbEnd - temAddPos.X) / 2d, p3.Y);
                                                var path = RoutePlanner.PlanCurvRoadPointList(p3, temAddPos, p5, p4, Math.Abs(dx));
                                                
                                                // Mode 2 edge lines, closed with their end points.
                                                var edgeEnd = GlobalUtil.GetUtmPosLine(p3, temAddPos, 2, dx);
                                                var edgeStr = GlobalUtil.GetUtmPosLine(p4, utmPoint, 2, dx);
                                                edgeEnd.Add(temAddPos);
                                                edgeStr.Add(utmPoint);
                                                // Swapped when the new point lies north of the
                                                // matched node.
                                                if (addPos.Lat > node.Lat)
                                                {
                                                    var temp = edgeEnd.ToList();
                                                    edgeEnd = edgeStr.ToList();
                                                    edgeStr = temp;
                                                }

                                                // A three-vertex edEnds removes the overlap whose
                                                // second vertex has positive X and temAddPos's Y.
                                                if (edEnds.Count == 3)
                                                {
                                                    FreeLine.Overlaps.RemoveAt(FreeLine.Overlaps.FindIndex(w =>
                                                        w.Vertex[1].X > 0 && Math.Abs(w.Vertex[1].Y - temAddPos.Y) < double.Epsilon));
                                                }

                                                // Bundled and appended to Overlaps like the picked
                                                // branch's overlap.
                                                var newData = ConvertUtil.CreateOverlapFreeLine(
                                                    edge, edEnds, nbAdd, nbEnd, Math.Abs(wNow.Value),
                                                    Math.Abs(wThis.Value), edgeStr, edgeEnd, krAdd - 90,
                                                    krEnd - 90, addRim, path, temPoints, nRime);
                                                FreeLine.Overlaps.Add(newData);
                                            }

                                            // Appended with Sn one above the current maximum.
                                            if (FreeLine.FreePoints != null)
                                            {
                                                var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                                FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                                    ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                                    FreeLine.WorkType, "0", "0"));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Single node: appended as second node with zero width and the
                                    // typed pitch.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));

                                    FreeLine.FreeNodes.Insert(1, addPos);
                                    // Rim 0 gets the two nodes' X values and the new point's Y,
                                    // stored back into FreeRims[0].
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    var rimEnd = FreeLine.FreeRims[0][1];
                                    rimStart.X = ConvertUtil.ToBdPos(FreeLine.FreeNodes[0]).GetUTMPos().X;
                                    rimEnd.X = ConvertUtil.ToBdPos(FreeLine.FreeNodes[1]).GetUTMPos().X;
                                    rimStart.Y = addPos.GetUTMPos().Y;
                                    rimEnd.Y = addPos.GetUTMPos().Y;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreeRims[0][1] = rimEnd;

                                    // Ends swap when longitudes differ, then NavPoints[0] follows
                                    // the pair.
                                    if (FreeLine.EndNode != null &&
                                        Math.Abs(FreeLine.EndNode.Lon - addPos.Lon) > double.Epsilon)
                                    {
                                        FreeLine.FirstNode = FreeLine.EndNode;
                                        FreeLine.EndNode = addPos;
                                    }

                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                }

                                break;
                            }
                            case false:
                            {
                                // Decreasing north-south case: same range test.
                                if (IntLe(firstUtm.X, utmPoint.X) || IntGe(endUtm.X, utmPoint.X))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的横坐标
                                double val;
                                // End node X match rebuilds EndNode from GetItemByNodeX(null);
                                // otherwise FirstNode from GetItemByNodeX(0).
                                if (IntEq(endUtm.X, utmPoint.X))
                                {
                                    var node = GetItemByNodeX(null);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(node.Key, GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    var node = GetItemByNodeX(0);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(node.Key, GlobalUtil.GetLatByLonAndRimX(node.Key, node.Value)).ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // Same latitude split into EditSpecialCases.
                                if (addPos.Lat < Math.Min(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                                
                                if (addPos.Lat > Math.Max(FreeLine.FirstNode.Lat, FreeLine.EndNode.Lat))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                // Several nodes: only rim start points move; no node or point is
                                // inserted.
                                if (nodes > 1)
                                {
                                    var node = firstUtm.X.CompareTo(endUtm.X) > 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().X, utmPoint.X))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().X, utmPoint.X));

                                    if (node != null)
                                    {
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            var utmPos = FreeLine.FreeRims[i].First();
                                            var newPos = ConvertUtil.ToBdPos(utmPos.X,
                                                GlobalUtil.GetLatByLonAndRimX(utmPos.X, node.Lat)).GetUTMPos();
                                            FreeLine.FreeRims[i][0] = newPos;
                                        }
                                    }
                                }
                                else
                                {
                                    // One node: the point becomes FirstNode at the front of
                                    // FreeNodes, FreePoints and Attachs.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FirstNode = addPos;
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.FreeNodes.Insert(0, addPos);
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    rimStart.X = utmPoint.X;
                                    // IsIncrement is false here, so rimStart.Y takes addPos.Lon.
                                    rimStart.Y = FreeLine.IsIncrement ? addPos.Lat : addPos.Lon;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreePoints.Insert(0, ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    FreeLine.Attachs.Insert(0, ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));
                                }

                                break;
                            }
                        }
                    }
                    else
                    {
                        switch (FreeLine.IsIncrement)
                        {
                            case true:
                            {
                                // Increasing east-west case: range test on UTM Y.
                                if (IntLe(firstUtm.Y, utmPoint.Y) || IntGe(endUtm.Y, utmPoint.Y))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的纵坐标
                                double val;
                                // First node Y match rebuilds FirstNode from GetItemByNodeY(0);
                                // otherwise EndNode from GetItemByNodeY(null).
                                if (IntEq(firstUtm.Y, utmPoint.Y))
                                {
                                    var node = GetItemByNodeY(0);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = addPos;
                                }
                                else
                                {
                                    var node = GetItemByNodeY(null);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // West of both ends passes null, east of both passes true.
                                if (addPos.Lon < Math.Min(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                if (addPos.Lon > Math.Max(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                            
                                if (nodes > 1)
                                {
                                    // IntGt when Y rises from first to end node, IntLt otherwise.
                                    var node = firstUtm.Y.CompareTo(endUtm.Y) < 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().Y, utmPoint.Y))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().Y, utmPoint.Y));

                                    if (node != null)
                                    {
                                        var uNode = node.GetUTMPos();
                                        var index = -1;
                                        // Exact Y match on rim start and val on rim end.
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            if (Math.Abs(FreeLine.FreeRims[i].First().Y - uNode.Y) > 0 ||
                                                Math.Abs(FreeLine.FreeRims[i].Last().Y - val) > 0) continue;
                                            index = i;
                                            break;
                                        }

                                        if (index != -1)
                                        {
                                            // Splice as in the picked east-west branch.
                                            FreeLine.FreeNodes.Insert(index, addPos);
                                            var addRim = new List<UTMPos>();
                                            var nRime = new List<UTMPos>();
                                            // Rewritten rims end at the position built from
                                            // EndNode's or FirstNode's longitude and val.
                                            for (var i = 0; i < FreeLine.FreeNodes.Count; i++)
                                            {
                                                if (i == index)
                                                {
                                                    addRim.Add(utmPoint);
                                                    addRim.Add(uNode);
                                                    FreeLine.FreeRims.Insert(i, addRim);
                                                    nRime.Add(utmPoint);
                                                    nRime.Add(ConvertUtil.ToBdPos(
                                                            firstUtm.Y.CompareTo(endUtm.Y) < 0
                                                                ? FreeLine.EndNode.Lon
                                                                : FreeLine.FirstNode.Lon, val)
                                                        .GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                                else if (i > index)
                                                {
                                                    nRime = new List<UTMPos>();
                                                    var curNode = FreeLine.FreeNodes[i].GetUTMPos();
                                                    nRime.Add(curNode);
                                                    nRime.Add(ConvertUtil.ToBdPos(firstUtm.Y.CompareTo(endUtm.Y) < 0
                                                            ? FreeLine.EndNode.Lon
                                                            : FreeLine.FirstNode.Lon, val)
                                                        .GetUTMPos());
                                                    FreeLine.FreeRims[i + 1] = nRime;
                                                }
                                            }

                                            // Only overlaps whose Vertex list is longer than index
                                            // are touched, so Vertex[index] is always in range.
                                            if (FreeLine.Overlaps != null)
                                            {
                                                //修改航段&航带新加入点后对应重叠线起点
                                                foreach (var data in FreeLine.Overlaps.Where(w => w.Vertex.Count > index))
                                                {
                                                    data.Vertex[index] = uNode;
                                                }
                                            }

                                            FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                                wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));
                                            // Width 0 for Consts.WTKK work, Param.Interval
                                            // otherwise.
                                            FreeLine.NeedWide.Add(addPos, FreeLine.Param.WorkType == Consts.WTKK ? 0 : FreeLine.Param.Interval);

                                            // v at exactly the first node's Y and the matched
                                            // node's X within double.Epsilon.
                                            var v = FreeLine.FreePoints.Find(
                                                w => w.Pos.GetUTMPos().Y == firstUtm.Y &&
                                                     Math.Abs(w.Pos.GetUTMPos().X - uNode.X) < double.Epsilon);
                                            var n = v?.Pos;
                                            // Same NavPoints End swap.
                                            if (FreeLine.NavPoints.Any(w => w.End.GetUTMPos() == n?.GetUTMPos()))
                                            {
                                                var end = FreeLine.NavPoints.First(w => w.End.GetUTMPos() == n.GetUTMPos()).End;
                                                FreeLine.NavPoints.First(w => w.End == n).End = addPos;
                                                FreeLine.NavPoints.First(w => w.End == addPos).End = end;
                                            }

                                            if (v != null)
                                            {
                                                FreeLine.NeedWide.Add(v.Pos, v.CollectorType != 5 ? v.Width : 0);
                                            }

                                            // Overlap geometry only when val differs from both end
                                            // nodes' Y.
                                            if (Math.Abs(val - firstUtm.Y) > 0 && Math.Abs(val - endUtm.Y) > 0)
                                            {
                                                // temAddPos built from node.Lat and val.
                                                var temAddPos = ConvertUtil.ToBdPos(node.Lat, val).GetUTMPos();

                                                //将航带终点处点宽度小的端点挪至二宽度处
                                                var wNow = FreeLine.NeedWide
                                                    .First(w => Math.Abs(w.Key.GetUTMPos().Y - uNode.Y) < double.Epsilon);
                                                // Same range rule as the picked east-west case, but
                                                // here the distance term is the Y gap between the
                                                // new point and temAddPos.
                                                var krAdd = MathHelper.GetKRByStartEnd(utmPoint, temAddPos);
                                                var nbAdd = krAdd <= 90 && krAdd > -90
                                                    ? (temAddPos.Y + Math.Sqrt(1 + krAdd * krAdd) / krAdd *
                                                        Math.Abs(utmPoint.Y - temAddPos.Y))
                                                    : temAddPos.Y;

                                                // Control points for the curve at the matched node's
                                                // absolute width.
                                                var edge = new List<UTMPos>(addRim);
                                                var p1 = new UTMPos(uNode.X + nbAdd - utmPoint.Y, uNode.X);
                                                var p2 = new UTMPos((utmPoint.X + nbAdd - temAddPos.Y) / 2d, utmPoint.Y);
                                                var temPoints = RoutePlanner.PlanCurvRoadPointList(utmPoint, temAddPos,
                                                    p1, p2, Math.Abs(wNow.Value));

                                                //航带起点将终点处悬挂坐标恢复至一条线上
                                                var wThis = FreeLine.NeedWide.First(w => IntEq(w.Key.GetUTMPos().Y, val));
                                                // krEnd and nbEnd also use the Y gap.
                                                var krEnd = MathHelper.GetKRByStartEnd(temAddPos, utmPoint);
                                                var nbEnd = krEnd <= 90 && krEnd > -90
                                                    ? (utmPoint.Y + Math.Sqrt(1 + krEnd * krEnd) / krEnd *
                                                        Math.Abs(temAddPos.Y - utmPoint.Y))
                                                    : utmPoint.Y;
                                                // First overlap whose first vertex Y lies within
                                                // double.Epsilon of val.
                                                var edEnds =
                                                    FreeLine.Overlaps.First(
                                                            w => Math.Abs(w.Vertex.First().Y - val) < double.Epsilon)
                                                        .Vertex;
                                                // dx sign flipped by IntMt on Y, then p3 and p4
                                                // placed with GetUtmPosByUtmY.
                                                var dx = Math.Abs(wThis.Value);
                                                var e0 = val + nbEnd - temAddPos.Y - dx * (IntMt(nbEnd, val) ? -1 : 1);
                                                var p3 = GlobalUtil.GetUtmPosByUtmY(val, e0, edEnds);
                                                var e1 = utmPoint.Y + nbEnd - temAddPos.Y -
                                                         dx * (IntMt(nbEnd, utmPoint.Y) ? -1 : 1);
                                                var p4 = GlobalUtil.GetUtmPosByUtmY(utmPoint.Y, e1, edge);
                                                var p5 = new UTMPos((p3.X + nbEnd - temAddPos.Y) / 2d, p3.Y);
                                                var path = RoutePlanner.PlanCurvRoadPointList(p3, temAddPos, p5, p4,
                                                    Math.Abs(dx));

                                                // Mode 1 edge lines.
                                                var edgeEnd = GlobalUtil.GetUtmPosLine(p3, temAddPos, 1, dx);
                                                var edgeStr = GlobalUtil.GetUtmPosLine(p4, utmPoint, 1, dx);
                                                edgeStr.Add(utmPoint);
                                                edgeEnd.Add(temAddPos);
                                                // Swapped when the new point lies east of the
                                                // matched node.
                                                if (addPos.Lon > node.Lon)
                                                {
                                                    var temp = edgeEnd.ToList();
                                                    edgeEnd = edgeStr.ToList();
                                                    edgeStr = temp;
                                                }

                                                // Three-vertex edEnds removes the overlap with
                                                // positive second-vertex Y at temAddPos's X.
                                                if (edEnds.Count == 3)
                                                {
                                                    FreeLine.Overlaps.RemoveAt(FreeLine.Overlaps.FindIndex(w =>
                                                        w.Vertex[1].Y > 0 &&
                                                        Math.Abs(w.Vertex[1].X - temAddPos.X) < double.Epsilon));
                                                }

                                                // Bundled and appended to Overlaps.
                                                var newData = ConvertUtil.CreateOverlapFreeLine(edge, edEnds, nbAdd,
                                                    nbEnd, Math.Abs(wNow.Value), Math.Abs(wThis.Value), edgeStr, edgeEnd, krAdd - 90,
                                                    krEnd - 90, addRim, path, temPoints, nRime);
                                                FreeLine.Overlaps.Add(newData);
                                            }

                                            // Appended with the next Sn.
                                            if (FreeLine.FreePoints != null)
                                            {
                                                var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                                FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                                    ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                                    FreeLine.WorkType, "0", "0"));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Single node: appended and inserted as second node with zero
                                    // width.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FreePoints.Add(ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.Attachs.Add(ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));
                                    
                                    FreeLine.FreeNodes.Insert(1, addPos);
                                    // Rim 0 holds the new point's Y in X and the nodes' UTM X
                                    // values in Y.
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    var rimEnd = FreeLine.FreeRims[0][1];
                                    rimStart.X = addPos.GetUTMPos().Y;
                                    rimEnd.X = addPos.GetUTMPos().Y;
                                    rimStart.Y = ConvertUtil.ToBdPos(FreeLine.FreeNodes[0]).GetUTMPos().X;
                                    rimEnd.Y = ConvertUtil.ToBdPos(FreeLine.FreeNodes[1]).GetUTMPos().X;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreeRims[0][1] = rimEnd;
                                    
                                    // Ends swap when latitudes differ.
                                    if (FreeLine.EndNode != null &&
                                        Math.Abs(FreeLine.EndNode.Lat - addPos.Lat) > double.Epsilon)
                                    {
                                        FreeLine.FirstNode = FreeLine.EndNode;
                                        FreeLine.EndNode = addPos;
                                    }

                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    // A NavPoints entry from the first two nodes is inserted at
                                    // index 1.
                                    FreeLine.NavPoints.Insert(1, ConvertUtil.ConvertPos(new List<AbsPos>
                                    {
                                        FreeLine.FreeNodes[0],
                                        FreeLine.FreeNodes[1]
                                    }).First());
                                }

                                break;
                            }
                            case false:
                            {
                                // Decreasing east-west case: Y range test.
                                if (IntLe(firstUtm.Y, utmPoint.Y) || IntGe(endUtm.Y, utmPoint.Y))
                                {
                                    UiHelper.ShowMessageBox("需添加的点不在航段上，无法添加，请重新指定");
                                    return;
                                }

                                //获得新添加点下一个位置开始计算宽度重叠点的横坐标
                                double val;
                                // End node Y match reads GetItemByNodeY(0) for EndNode; otherwise
                                // GetItemByNodeY(null) rebuilds FirstNode.
                                if (IntEq(endUtm.Y, utmPoint.Y))
                                {
                                    var node = GetItemByNodeY(0);
                                    val = node.Key;
                                    FreeLine.EndNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                }
                                else
                                {
                                    var node = GetItemByNodeY(null);
                                    val = node.Key;
                                    FreeLine.FirstNode =
                                        ConvertUtil.ToBdPos(GlobalUtil.GetLatByLonAndRimY(node.Value, node.Key), node.Key)
                                            .ToPos();
                                    FreeLine.NavPoints[1].Prev = FreeLine.NavPoints[0].End;
                                    FreeLine.NavPoints[1].End = FreeLine.EndNode;
                                }

                                // Longitude split into EditSpecialCases.
                                if (addPos.Lon < Math.Min(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, null);
                                    break;
                                }

                                if (addPos.Lon > Math.Max(FreeLine.FirstNode.Lon, FreeLine.EndNode.Lon))
                                {
                                    EditSpecialCases(val, addPos, true);
                                    break;
                                }
                            
                                if (nodes > 1)
                                {
                                    var node = firstUtm.Y.CompareTo(endUtm.Y) < 0
                                        ? FreeLine.FreeNodes.FirstOrDefault(w => IntGt(w.GetUTMPos().Y, utmPoint.Y))
                                        : FreeLine.FreeNodes.FirstOrDefault(w => IntLt(w.GetUTMPos().Y, utmPoint.Y));

                                    if (node != null)
                                    {
                                        //修改航线bdpos第一个点经度坐标，横坐标不变，纬度变小。旧经纬度对应重叠点所有经纬度点位都修改
                                        for (var i = 0; i < FreeLine.FreeRims.Count; i++)
                                        {
                                            // Each rim start is moved to its Y with the position
                                            // derived from the picked node's longitude.
                                            var utmPos = FreeLine.FreeRims[i].First();
                                            var newPos = ConvertUtil.ToBdPos(GlobalUtil
                                                    .GetLatByLonAndRimY(node.Lon, utmPos.Y), utmPos.Y).GetUTMPos();
                                            FreeLine.FreeRims[i][0] = newPos;
                                        }
                                    }
                                }
                                else
                                {
                                    // One node: the point becomes FirstNode at the front of
                                    // FreeNodes, FreePoints and Attachs.
                                    var maxSeq = FreeLine.FreePoints.Max(w => w.Sn);
                                    FreeLine.FirstNode = addPos;
                                    FreeLine.NeedWide.Add(addPos, 0);
                                    FreeLine.FreeNodes.Insert(0, addPos);
                                    // IsIncrement is false here, so rimStart.Y takes addPos.Lat.
                                    var rimStart = FreeLine.FreeRims[0][0];
                                    rimStart.X = utmPoint.Y;
                                    rimStart.Y =
                                        FreeLine.IsIncrement ? addPos.Lon : addPos.Lat;
                                    FreeLine.FreeRims[0][0] = rimStart;
                                    FreeLine.FreePoints.Insert(0, ConvertUtil.CreateTaskCmd(
                                        ++maxSeq, addPos.GetUTMPos(), FreeLine.CollectorType,
                                        FreeLine.WorkType, "0", "0"));
                                    FreeLine.NavPoints[0].Prev = FreeLine.FirstNode;
                                    FreeLine.NavPoints[0].End = FreeLine.EndNode;
                                    FreeLine.Attachs.Insert(0, ConvertUtil.FormatFreeLineFiled(addPos.Lat, addPos.Lng,
                                        wp.ZobPitch, "0", !FreeLine.IsNorthSouthDirection));
                                }

                                break;
                            }
                        }
                    }
                }
             
                //重排航线序号
                var minSeq = FreeLine.FreePoints.Min(t => t.Sn);
                // Same renumbering as the picked branch, one above the old minimum in list order.
                for (var i = 1; i <= FreeLine.FreePoints.Count; i++)
                {
                    FreeLine.FreePoints[i - 1].Sn = ++minSeq;
                }
            }
        }

        /// <summary>
        /// Takes the snapshot used by RestoreFreeLine: new lists from GetLatLngPos of each node and
        /// Clone of each point. Runs in the constructor and again in BtnConfirm_Click just before
        /// DialogResult is set.
        /// </summary>
        private void CopyFreeLine()
        {
            // The previous snapshot list objects are emptied first; the new lists replace them
            // right after.
            if (_mOldFreeNodes != null) _mOldFreeNodes.Clear();
            if (_mOldFreePoints != null) _mOldFreePoints.Clear();
            _mOldFreeNodes = FreeLine.FreeNodes.Select(w => w.GetLatLngPos()).ToList();
            _mOldFreePoints = FreeLine.FreePoints.Select(w => (TaskCmd)w.Clone()).ToList();
        }

        /// <summary>
        /// Puts FreeNodes and FreePoints back from the snapshot and redraws the line on the map.
        /// FreeRims, Overlaps, NeedWide, NavPoints, Attachs, FirstNode and EndNode, which
        /// BtnAdd_Click changes, are not part of the snapshot.
        /// </summary>
        private void RestoreFreeLine()
        {
            // Clear empties the current list objects themselves, so any other holder of those
            // lists sees them emptied; new lists are assigned next.
            FreeLine.FreeNodes.Clear();
            FreeLine.FreePoints.Clear();
            // Built with the same GetLatLngPos and Clone mapping that CopyFreeLine used.
            FreeLine.FreeNodes = _mOldFreeNodes.Select(w => w.GetLatLngPos()).ToList();
            FreeLine.FreePoints = _mOldFreePoints.Select(w => (TaskCmd)w.Clone()).ToList();
            // Redrawn only after both lists are in place.
            TaskPlanControl.GridMapCtrl.DrawPlanFreeLine(FreeLine, false);
        }

        /// <summary>
        /// 航点位置移动按钮
        /// </summary>
        private void BtnMove_Click(object sender, RoutedEventArgs e)
        {
            // Marker editing is toggled on the shared map control TaskPlanControl.GridMapCtrl.
            var v = TaskPlanControl.GridMapCtrl;
            // A click while markers are editable ends the edit and calls UpdateDataTable after
            // FinishMarkerEdit.
            if (v.IsEditableMarkers())
            {
                v.FinishMarkerEdit();
                UpdateDataTable();
            }
            else
            {
                // Otherwise markers become draggable; the hint is shown only in the Planner view.
                v.MakeMarkersEditable();
                if (v.MViewType.Equals(ViewType.Planner))
                {
                    ToolTips.Helper.ShowTips("移动航线点：允许拖拽航点", BtnMove);
                }
            }
        }

        /// <summary>
        /// 处理表格序号”序号“列，请勿删除
        /// </summary>
        private void HandleRowNo()
        {
            // The query is lazy, so each row's number is read after earlier passes may already
            // have lowered it. Each row whose number differs from its table position plus one makes
            // it and every row with a higher number drop by one.
            foreach (var orderNum in from DataRow row in _mDataTable.Rows
                let orderNum = Convert.ToInt32(row["序号"])
                let num = _mDataTable.Rows.IndexOf(row) + 1
                where orderNum != num
                select orderNum)
            {
                // Example: numbers 1, 3, 4 after a cut give orderNum 3 for the second row, so each
                // row numbered 3 or more drops by one to 1, 2, 3; the third row then equals its
                // position and is skipped.
                foreach (var node in _mDataTable.Rows)
                {
                    var dataRow = (DataRow)node;
                    // Rows numbered below orderNum keep their number; Convert.ToInt32 reads the
                    // boxed int of the column.
                    if (Convert.ToInt32(dataRow["序号"]) < orderNum) continue;
                    dataRow["序号"] = Convert.ToInt32(dataRow["序号"]) - 1;
                }
            }
        }

        /// <summary>
        /// Splits pos.ToString() at ';' and passes the first two parts, in order, to
        /// ConvertUtil.ToBdPos; null gives null. A string without ';' makes index 1 throw
        /// IndexOutOfRangeException, and parts after the second are ignored.
        /// </summary>
        private static AbsPos FormatAbsPos(object pos)
        {
            return pos != null
                ? ConvertUtil.ToBdPos(pos.ToString().Split(';')[0], pos.ToString().Split(';')[1])
                : null;
        }
    }
}
