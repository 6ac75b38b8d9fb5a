/*
 * Handles dragging route markers, including fixed markers and a snap point, and syncs any changed
 * mission to the aircraft. A press on a marker records the press pixel in startMarkDown. When
 * adsorbPos is set, the press instead jumps the marker to it and marks the release to be skipped.
 * Map presses and position changes then keep the marker, item and snap point consistent. The
 * release validates the final point, calls SyncMissionCmd, recenters the map and clears
 * startMarkDown.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.Service;
using HostShare.GMap.MapTools;
using Component.Mission;
using Component.GIS;
using Component.UAV;
using Component.Share;
using System.Windows;
using static HostShare.Service.LogHelper;

namespace GISView.MapTools
{
    public partial class MoveWpTool : BaseTool
    {

        #region 拖动航点添加的一键起飞点逻辑

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Apply(GMapControl ctrl)
        {
            base.Apply(ctrl);
            Attach();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UnApply()
        {
            Detach();
            base.UnApply();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A fixed MarkItem is not dragged freely. Without a snap point, its current position
            // is kept in start and it is pulled back to the press pixel with full opacity. With a
            // snap point, it sits on that point. In both cases the rest of the handler is skipped.
            if (movingMarker != null && movingMarker.Shape is MarkItem markItem && markItem.Fixed)
            {
                if (adsorbPos == null)
                    {
                    start = movingMarker.Position;
                    movingMarker.Position = mGMapCtrl.FromLocalToLatLng((int)startMarkDown.X, (int)startMarkDown.Y);
                    movingMarker.Shape.Opacity = 1;
                    movingMarker.Shape.BorderOpacity = 1;
                    markItem.ForceNotTransparentShow = false;
                }
                else
                {
                    movingMarker.Position = (PointLatLng)adsorbPos;
                }
                return;
            }
            // For other markers only a snap point matters. Start, BeforePosition and Position all
            // take it, so the marker begins there.
            if (adsorbPos == null)
                return;
            if (movingMarker is GMapMarkerAdv marker)
            {
                start = adsorbPos.Value;
                marker.BeforePosition = start;
                marker.Position = start;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMarkerMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Without a snap point, the press pixel is kept for later recentering and the
                // release will be processed. With one, the release is marked to be skipped and the
                // marker jumps to the snap point.
                if (adsorbPos == null)
                {
                    Point pp = e.GetPosition(mGMapCtrl);
                    startMarkDown = pp;
                    skipMouseUp = false;
                }
                else
                {
                    skipMouseUp = true;
                    if (movingMarker is GMapMarkerAdv marker)
                    {
                        start = adsorbPos.Value;
                        marker.BeforePosition = start;
                        marker.Position = start;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMarkerPosChanged(GMapMarker sender)
        {
            // For fixed-land markers, ForceNotTransparentShow is cleared only while item is fixed.
            // Their location is not changed here.
            if (sender.Shape is MarkItem markItem && markItem.IsFixedLand)
            {
    	        if (item != null && item.Fixed)
    	        {
    		        markItem.ForceNotTransparentShow = false;
    	        }
                return;
            }
            // A snap point overrides the dragged position for item.
            if (adsorbPos != null)
            {
                item.Location = adsorbPos.Value;
                return;
            }
            if (sender.Shape is MarkItem markType && markType.Fixed)
            {
                if (item != null && item.Fixed)
                {
                    // A startMarkDown equal to default(Point), the pixel (0,0), stands for no
                    // recorded press. Otherwise a fixed item stays on the geographic point of the
                    // press pixel.
                    if (startMarkDown != default(Point))
                        item.Location = mGMapCtrl.FromLocalToLatLng((int)startMarkDown.X, (int)startMarkDown.Y);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMarkerMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mGMapCtrl == null)
                return;
            if (e.ChangedButton == MouseButton.Left)
            {
                PointLatLng point;
                // While adsorbLine is set, the release does nothing here.
                if (adsorbLine != null)
                    return;
                // The release point is the snap point when one is set, else the geographic point
                // under the cursor. An invalid point ends the handler.
                if (adsorbPos != null)
                    point = adsorbPos.Value;
                else
                {
                    Point pp = e.GetPosition(mGMapCtrl);
	                GLogHelper.LogD("航线", $"pp = {pp.X},{pp.Y}");
                    point = mGMapCtrl.FromLocalToLatLng((int)pp.X, (int)pp.Y);
                }
                if (!MarkItem.IsLocationValid(point))
                    return;
                // BeforePosition is updated before the skip check, so even a skipped release
                // records the point.
                if (movingMarker is GMapMarkerAdv marker)
                    marker.BeforePosition = point;
                if (skipMouseUp)
                {
                    GLogHelper.LogD("航线", $"拖动航线调整线长航线总和错误，跳过设置");
                    return;
                }
                // A true result means at least one aircraft's mission was rebuilt. Otherwise only
                // the item is logged, and a fixed item's location becomes the snap point for later
                // presses and position changes.
                if (SyncMissionCmd(item))
                {
                    GLogHelper.LogU("航线", string.Format("误差在半径的十分之一内\r航线结果:{0}", item.ToString()));
                }
                else
                {
                    GLogHelper.LogU("航线", string.Format(startMarkDown == default(Point) ? "修改起飞点位置为:{0}" : "拖动调整航线点结果:{0}", item.ToString()));
                    if (item.Fixed)
                        adsorbPos = item.Location;
                }
                mGMapCtrl.IgnoreMapSetter = true;
                // With no press recorded and a fixed item, the map centers on the item. Otherwise
                // mouse capture moves from the element under the cursor to the map, and the map
                // centers on the press pixel.
                if (startMarkDown == default(Point) && item.Fixed)
                    mGMapCtrl.Position = item.Location;
                else
                {
                    if (Mouse.DirectlyOver is UIElement element)
                    {
                        element.ReleaseMouseCapture();
                        mGMapCtrl.CaptureMouse();
                    }
                    mGMapCtrl.Position = mGMapCtrl.FromLocalToLatLng((int)startMarkDown.X, (int)startMarkDown.Y);
                    mGMapCtrl.Cursor = Cursors.Hand;
                }
                mGMapCtrl.IgnoreMapSetter = false;
                // Clearing the press pixel makes the next release that follows no recorded press
                // pick the no-press log text and centering branch.
                startMarkDown = default(Point);
            }
        }
        #endregion 拖动航点添加的一键起飞点逻辑

        #region 单个航线的计算

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsWpMarker(object item)
        {
            // Returns true for any of the three marker or line types, and false for null.
            return item is GMapMarkerAdv || item is FixLineItem || item is LineItem;
        }

        /// <summary>
        /// Returns whether any runtime aircraft reports its waypoint data hit. It rebuilds and
        /// queues each hit aircraft's mission in turn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SyncMissionCmd(MarkItem marker)
        {
            bool hit = false;
            foreach (RuntimeData item in GlobalData.Instance.RuntimeAll)
            {
                if (item.UAV.PropBag.IsHitMark(item.WayPointData))
                {
                    hit = true;
                    // Each hit aircraft follows the same order. Linked lines are removed, the
                    // upload copy is cleared, the senior mission is reset and Missions rebuilt.
                    // Then lines are recalculated and a fresh PlaneMission is built, prepared and
                    // flagged for upload.
                    LineItem.RemoveLinkedLines(item.WayPointData.Marker.ZIndex, item.UAV);
                    item.UAV.PropBag.RuntimeMission.UploadMissions = null;
                    item.UAV.PropBag.RuntimeMission.USMission.SupportSeniorMission = false;
                    item.UAV.PropBag.RuntimeMission.USMission.Init();
                    item.UAV.PropBag.RuntimeMission.MakeMissions();
                    LineItem.CalcLinkedLines(item.WayPointData.Marker.ZIndex, item.UAV);
                    item.UAV.PropBag.RuntimeMission.NeedUploadMission = true;
                    item.UAV.PropBag.RuntimeMission.UploadMissions = new PlaneMission(item.UAV.PropBag.RuntimeMission.Missions);
                    item.UAV.PropBag.RuntimeMission.UploadMissions.SetUpMAVTask(LogicConfig.Instance.Altitude != 1);
                    item.UAV.PropBag.RuntimeMission.USMission.PrepareMAVTask();
                    ClientTransact transact = item.GetTransactItem();
                    transact.AttachToRuntime(item);
                    transact.AddAction("航线修改", new List<object> { UAVAction.MissionMixSpeed });
                    // SetCommands is queued only if WatiAndStart returns true. The start-line
                    // check below runs either way.
                    if (GlobalData.Instance.TransactGroup.WatiAndStart(transact))
                    {
                        GLogHelper.LogU("航线", transact.Progress.LastInfo, LogType.Info);
                        CommandExinfo commandExinfo = new CommandExinfo();
                        commandExinfo.Index = 0;
                        commandExinfo.WPCount = item.UAV.PropBag.RuntimeMission.UploadMissions.MissionCount;
                        commandExinfo.UpdateProgress = false;
                        transact.AddAction(UAVAction.SetCommands, commandExinfo);
                    }
                    // The first start line held by this aircraft moves its holder waypoint to
                    // FlyCommands[1], when there are at least two fly commands. Coordinates are
                    // degrees times 1e7, so 301234567 * 1E-7 gives 30.1234567.
                    foreach (Guid uid in LineItem.AllLineItems.Select(x => x.LineID))
                    {
                        // Each line ID is looked up again, and a missing LineItem is skipped.
                        LineItem lineItem = LineItem.GetLineItemByLineID(uid);
                        if (lineItem != null && lineItem.Holder == item.UAV.PropBag && lineItem.IsStartLine && item.UAV.PropBag.RuntimeMission.UploadMissions.FlyCommands.Count > 1)
                        {
                            GLogHelper.LogD("设置验证", $"更改航线号点位 为 {item.UAV.PropBag.RuntimeMission.UploadMissions.FlyCommands[1].locationLat * 1E-7}," +
                                                           $"{item.UAV.PropBag.RuntimeMission.UploadMissions.FlyCommands[1].locationLng * 1E-7}");
                            // Moving the holder waypoint uses the same remove, relocate and
                            // recalculate order. The upload copy is then rebuilt again from
                            // Missions and prepared. The loop stops after the notice for the first
                            // match.
                            LineItem.RemoveLinkedLines(lineItem.Holder.WayPointData.Marker.ZIndex, item.UAV);
                            lineItem.Holder.WayPointData.Location = new PointLatLng(item.UAV.PropBag.RuntimeMission.UploadMissions.FlyCommands[1].locationLat * 1E-7, item.UAV.PropBag.RuntimeMission.UploadMissions.FlyCommands[1].locationLng * 1E-7);
                            LineItem.CalcLinkedLines(lineItem.Holder.WayPointData.Marker.ZIndex, item.UAV);
                            item.UAV.PropBag.RuntimeMission.NeedUploadMission = true;
                            item.UAV.PropBag.RuntimeMission.UploadMissions = new PlaneMission(item.UAV.PropBag.RuntimeMission.Missions);
                            item.UAV.PropBag.RuntimeMission.UploadMissions.SetUpMAVTask(LogicConfig.Instance.Altitude != 1);
                            item.UAV.PropBag.RuntimeMission.USMission.PrepareMAVTask();
                            SMessageBox.ShowAsync($"请继续高级设置进行LSQ指令下传", "修改航线指令同步成功", MessageBoxButton.OK, MessageBoxImage.Warning); 
                            break;
                        }
                    }
                    // When this runtime's marker matches the current plane's by ZIndex, the
                    // current plane's command state is synced too.
                    if (item.WayPointData.Marker.ZIndex == GlobalData.Instance.mCurPlane?.WayPointData?.Marker?.ZIndex)
                        GlobalData.Instance.mCurPlane?.PropBag.RuntimeMission.USMission.SyncHasCommand();
                }
            }
            return hit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTransMsg(TransactBase sender)
        {
            // Both progress types are logged under the route category, with the progress's own
            // LogType and last message.
            if (sender.ProgressType == ProgressType.ProgressInfo)
                GLogHelper.LogU("航线", sender.Progress.LastInfo, sender.Progress.LogType);
            else
                GLogHelper.LogU("航线", sender.Progress.LastInfo, sender.Progress.LogType);
        }

        #endregion 单个航线的计算
    }
}
