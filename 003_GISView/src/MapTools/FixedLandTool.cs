/*
 * Lets the user place a fixed-length route with a left click on the map, then pushes the resulting
 * mission to each aircraft whose waypoint is hit. Apply calls Attach after the base setup, and
 * UnApply calls Detach before the base teardown. A press can recenter the map. The release sets
 * item's location and rebuilds its single LineItem. It then rebuilds, prepares and queues the
 * mission of each runtime aircraft whose PropBag.IsHitMark reports its waypoint data.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.Service;
using HostShare.GMap.MapTools;
using Component.GIS;
using Component.UAV;
using static HostShare.Service.LogHelper;

namespace GISView.MapTools
{
    public partial class FixedLandTool : BaseTool
    {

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
        private void OnMapMouseDown(object sender, MouseEventArgs e)
        {
            // A press moves the map center only while it still equals start. It goes to the snap
            // point adsorbPos when one is set, and otherwise to the geographic point under the
            // cursor.
            if (mGMapCtrl.Position == start)
                mGMapCtrl.Position = adsorbPos ?? mGMapCtrl.FromLocalToLatLng((int)e.GetPosition(mGMapCtrl).X, (int)e.GetPosition(mGMapCtrl).Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMapMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releases that arrive while the tool holds no map control are ignored.
            if (mGMapCtrl == null)
                return;
            if (e.ChangedButton == MouseButton.Left)
            {
                Point pp = e.GetPosition(mGMapCtrl);
                PointLatLng point = mGMapCtrl.FromLocalToLatLng((int)pp.X, (int)pp.Y);
                // The point is chosen in this order: the cursor, then the map center when shift is
                // held, then the snap point. With shift held and a snap point set, the snap point
                // wins.
                if (shiftDown)
                    point = mGMapCtrl.Position;
                if (adsorbPos != null)
                    point = adsorbPos.Value;
                // An invalid location leaves the item, its lines and all missions unchanged.
                if (!MarkItem.IsLocationValid(point))
                    return;
                item.Location = point;
                mGMapCtrl.UpdateMarkerLocalPosition(item.Marker);
                // The item always ends with exactly one LineItem. It is built from the UAV
                // altitude and the fixed line length and anchored at the new location with the
                // configured start waypoint altitude.
                if (item.Lines == null)
                {
                    Line line = new Line(item.UAVAlt, GlobalData.FixedLine.Length);
                    LineItem lineItem = new LineItem(line, item.Location, GlobalData.Instance.CurUAVConfig.StartWPAlt);
                    item.Lines = new List<LineItem>() { lineItem };
                    lineItem.AttachToMap(mGMapCtrl);
                    lineItem.CalcLine(item.Marker.ZIndex, item.GetTransactItem().UAV);
                }
                else
                {
                    // An existing first line is detached and its linked lines removed before the
                    // replacement is drawn. An empty list goes straight to building the new line.
                    if (item.Lines.Count != 0)
                    {
                        LineItem oldLineItem = item.Lines[0];
                        oldLineItem.UnAttachItem(mGMapCtrl);
                        LineItem.RemoveLinkedLines(item.Marker.ZIndex, item.GetTransactItem().UAV);
                    }
                    Line line = new Line(item.UAVAlt, GlobalData.FixedLine.Length);
                    LineItem lineItem = new LineItem(line, item.Location, GlobalData.Instance.CurUAVConfig.StartWPAlt);
                    item.Lines = new List<LineItem>() { lineItem };
                    lineItem.AttachToMap(mGMapCtrl);
                    lineItem.CalcLine(item.Marker.ZIndex, item.GetTransactItem().UAV);
                }
                GLogHelper.LogU("航线", $"固定线长航线设置为: {point.Lat},{point.Lng},{item.UAVAlt} ");
                // The map center returns to the release pixel, with IgnoreMapSetter raised around
                // the assignment.
                mGMapCtrl.IgnoreMapSetter = true;
                mGMapCtrl.Position = mGMapCtrl.FromLocalToLatLng((int)pp.X, (int)pp.Y);
                mGMapCtrl.IgnoreMapSetter = false;
                // Inside this loop item is the RuntimeData, not the marker field. Linked lines are
                // removed before the missions are rebuilt and recalculated afterwards, so they are
                // computed from the new missions. SetUpMAVTask is told whether the LogicConfig
                // Altitude differs from 1.
                foreach (RuntimeData item in GlobalData.Instance.RuntimeAll)
                {
                    if (item.UAV.PropBag.IsHitMark(item.WayPointData))
                    {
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
                        transact.AddAction("多段速度速度设置", new List<object> { UAVAction.MissionMixSpeed });
                        // SetCommands is queued only when WatiAndStart returns true. It starts at
                        // index 0 with the full mission count and progress updates off.
                        if (GlobalData.Instance.TransactGroup.WatiAndStart(transact))
                        {
                            GLogHelper.LogU("航线", transact.Progress.LastInfo, LogType.Info);
                            CommandExinfo commandExinfo = new CommandExinfo();
                            commandExinfo.Index = 0;
                            commandExinfo.WPCount = item.UAV.PropBag.RuntimeMission.UploadMissions.MissionCount;
                            commandExinfo.UpdateProgress = false;
                            transact.AddAction(UAVAction.SetCommands, commandExinfo);
                            // When this runtime's marker matches the current plane's by ZIndex,
                            // the current plane's command state is synced too.
                            if (item.WayPointData.Marker.ZIndex == GlobalData.Instance.mCurPlane?.WayPointData?.Marker?.ZIndex)
                                GlobalData.Instance.mCurPlane?.PropBag.RuntimeMission.USMission.SyncHasCommand();
                        }
                    }
                }
            }
        }
    }
}
