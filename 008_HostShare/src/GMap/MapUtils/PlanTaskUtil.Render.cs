/*
 * Draws plan tasks and combined plans on the shared map MapCtrl as markers in named overlays. The
 * single-task path uses OverLapTask, OverLapLand and OverLapHomePos; the combine path uses
 * OverLapTasks and OverLapLands plus the same home overlay. ClearTask and ClearCombine each empty
 * one of these sets. The task Render only adds markers unless clearTask is set, so repeated calls
 * stack. Marker templates are looked up as resources named after the overlay plus ".Template".
 */
using Component.GIS;
using Component.Survey;
using Component.UAV;
using Component.UObj;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using HostShare;

namespace HostShare.GMap.MapUtils
{
    public static partial class PlanTaskUtil
    {
        /// <summary>
        /// Both clears empty OverLapHomePos as well, so home markers are removed with either set.
        /// </summary>
        public static void ClearAll()
        {
            ClearTask();
            ClearCombine();
        }

        public static void ClearTask()
        {
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapTask);
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapLand);
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapHomePos);
        }

        /// <summary>
        /// The home overlay is shared, so clearing the combine also removes home markers drawn by
        /// the single-task path.
        /// </summary>
        public static void ClearCombine()
        {
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapTasks);
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapLands);
            MapControlUtil.ClearPlan(MapCtrl, MapControlUtil.OverLapHomePos);
        }

        /// <summary>
        /// Draws every task into the same overlays without clearing and without site markers
        /// (showLand false); home and access-point markers still pile up. An empty list draws
        /// nothing.
        /// </summary>
        public static void Render(List<PlanTask> tasks)
        {
            foreach (var t in tasks)
            {
                Render(t, false, false);
            }
        }

        public static void Render(PlanTask task, bool showLand = true, bool clearTask = false)
        {
            if (clearTask)
            {
                //清除原任务线路
                ClearTask();
            }

            var olLand = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapLand);
            var olTask = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapTask);
            var olHomePos = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapHomePos);

            // FindResource throws when no resource has the key, so the map must define
            // "OverLapHomePos.Template" (the overlay name plus ".Template").
            var template = MapCtrl.FindResource(MapControlUtil.OverLapHomePos + "." + "Template") as DataTemplate;
            var m = MapControlUtil.RenderHomePos(task.HomePos, template);
            olHomePos.Markers.Add(m);

            // The home marker is added before this check, so a task without an adjusted plan shows
            // only its home point.
            if (task.Adjusted == null)
            {
                return;
            }

            // One size fits the point count and is used for every marker of this task, site and
            // access point alike.
            var sz = MapControlUtil.CaclPosSize(task.Adjusted.Points.Count);
            for (var i = 0; i < task.Adjusted.Points.Count; i++)
            {
                var f = task.Adjusted.Points[i];
                // A site marker is built even when showLand is false, so the IsEWL styling is
                // still applied. The label is the list index: the third point reads "2".
                var mLand = MapControlUtil.RenderPoi(i.ToString(), f.SitePos.LocationGcj02(), sz, EnumGisType.Gcj02, olLand);

                if (showLand)
                {
                    olLand.Markers.Add(mLand);
                }

                //切换外侧相邻标识
                if (f.IsEWL)
                {
                    // Red fill and stroke with ZIndex 10000 lift the flagged site above the other
                    // markers.
                    SetMarkerStyle(mLand, true);
                }
            }

            if (TaskCmd.HaveElectAdjust(task.Uavs))
            {
                // Runs before the access points are read from the same Cmds, so the markers follow
                // the recalculated commands.
                TaskCmd.RecalcElectByDist(task.Cmds);
            }

            var aps = TaskCmd.GetAccessPoints(task.Cmds, false, false);
            foreach (var p in aps)
            {
                // Each access point is labelled with its own Index and placed at its own altitude.
                var mTask = MapControlUtil.RenderPoi(p.Index.ToString(), p.ToAlt(p.Alt), sz, EnumGisType.Gcj02, olTask);
                olTask.Markers.Add(mTask);
            }
        }

        public static void Render(PlanCombine pc, bool showTask = true)
        {
            // Clearing first makes each call replace the previous combined drawing, including
            // every home marker.
            ClearCombine();

            var olLand = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapLands);
            var olTask = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapTasks);
            var olHomePos = MapControlUtil.GetOverlay(MapCtrl, MapControlUtil.OverLapHomePos);

            var lands = pc.Tasks.Select(s => { return s.Adjusted; }).ToList();
            var polygons = MapControlUtil.GetPolygons(olLand, MapControlUtil.OverLapLands);

            var tag = "Template";
            var tpTask = MapCtrl.FindResource(MapControlUtil.OverLapTasks + "." + tag) as DataTemplate;
            var tpLand = MapCtrl.FindResource(MapControlUtil.OverLapLands + "." + tag) as DataTemplate;
            var tpHomePos = MapCtrl.FindResource(MapControlUtil.OverLapHomePos + "." + tag) as DataTemplate;

            // The size is fixed as if there were 80 points, whatever the real count is.
            var sz = MapControlUtil.CaclPosSize(80);
            foreach (var a in pc.Tasks)
            {
                // The home point is rebuilt with the map's altitude type, and its Index is kept so
                // the label stays the same.
                var homePos = new StartPos(a.HomePos.Lon, a.HomePos.Lat, a.HomePos.Alt, MapControlUtil.GetAltType(MapCtrl))
                { Index = a.HomePos.Index };

                var mHomePos = MapControlUtil.RenderHomePos(homePos, tpHomePos);
                olTask.Markers.Add(mHomePos);

                // A PlanTask is assembled from the combine entry so RenderPlan can draw it with
                // the home template into the home overlay.
                var mm = new PlanTask();
                mm.LandSite = a.InitSite;
                mm.HomePos = a.HomePos;
                mm.Adjusted = a.Adjusted;
                mm.Cmds = a.Cmds;

                MapControlUtil.RenderPlan(mm, sz, tpHomePos, olHomePos);
                // An entry without an adjusted plan shows only its home markers; with showTask
                // false, its access points are left out as well.
                if (a.Adjusted != null)
                {
                    MapControlUtil.RenderPlan(a.Adjusted, sz, tpLand, olLand);
                    if (showTask)
                    {
                        var aps = TaskCmd.GetAccessPoints(a.Cmds, false, false);
                        foreach (var p in aps)
                        {
                            var mTask = MapControlUtil.RenderPoi(p.Index.ToString(), p.ToAlt(p.Alt), sz, EnumGisType.Gcj02);
                            olTask.Markers.Add(mTask);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects a GMapMarker whose Shape is a WPF Shape. Selected means red at ZIndex 10000;
        /// otherwise the marker is antique white with a black outline at ZIndex 5000.
        /// </summary>
        private static void SetMarkerStyle(object marker, bool selected)
        {
            var m = marker as GMapMarker;
            var s = m.Shape as Shape;
            if (selected)
            {
                m.ZIndex = 10000;
                s.Fill = System.Windows.Media.Brushes.Red;
                s.Stroke = System.Windows.Media.Brushes.Red;
            }
            else
            {
                m.ZIndex = 5000;
                s.Fill = System.Windows.Media.Brushes.AntiqueWhite;
                s.Stroke = System.Windows.Media.Brushes.Black;
            }
        }

        /// <summary>
        /// Does nothing unless task is a PlanTask. Otherwise it adds one 15×15 marker for each
        /// adjusted point to the given overlay, labelled with the point's Index.
        /// </summary>
        private static void ShowLandInTask(object task, object ol)
        {
            var ts = task as PlanTask;
            if (ts == null)
            {
                return;
            }

            var sz = new System.Windows.Size(15, 15);
            var tag = "Template";
            var tpLand = MapCtrl.FindResource(MapControlUtil.OverLapLand + "." + tag) as DataTemplate;

            foreach (var p in ts.Adjusted.Points)
            {
                var m = MapControlUtil.RenderPoi(p.Index.ToString(), p.SitePos.LocationGcj02(), sz, EnumGisType.Gcj02, tpLand);
                (ol as GMapOverlay).Markers.Add(m);
            }
        }
    }
}
