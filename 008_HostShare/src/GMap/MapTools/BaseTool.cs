/*
 * Base class for map tools, plus static helpers the tools share. A tool is attached with Apply,
 * which stores the map and sets IsEnabled, and is detached by UnApply. Exit calls UnApply and then
 * tells ExitEvent subscribers. The static helpers turn map shapes into numbers and labels: area on
 * UTM coordinates, route length from Mercator great-circle distances, and ground heights from the
 * plan service. They also fit the view to a set of points, pass no-fly-zone and self-crossing
 * checks on to the GIS components, and redraw the points in the "Target" overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using MahApps.Metro.Controls;

using GMap.NET;
using GMap.NET.WindowsPresentation;

using Component.UAV;
using Component.UObj;
using Component.GIS;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Microsoft.Win32;
using PointLatLng = GMap.NET.PointLatLng;
using MessageBoxResult = MahApps.Metro.Controls.Dialogs.MessageDialogResult;

namespace HostShare.GMap.MapTools
{
    /// <summary>
    /// Subclasses override Apply, UnApply, Complete and Clear; the base Complete does nothing.
    /// </summary>
    public class BaseTool
    {
        /// <summary>
        /// Exit always passes null as info.
        /// </summary>
        public delegate void MsgHandler(BaseTool sender, string info);

        /// <summary>
        /// Clear allows this to be null.
        /// </summary>
        protected GMapOverlay Overlay;
        /// <summary>
        /// Backing delegate for ExitEvent; only Exit invokes it.
        /// </summary>
        private MsgHandler _mExitHandler;

        /// <summary>
        /// The map the tool is applied to; TtBase is the same map when it is the tools' map.
        /// </summary>
        protected GMapControl ctrl;
        /// <summary>
        /// Null when ctrl is null or is not a TtBase, because of the as cast.
        /// </summary>
        protected TtBase TtBase => ctrl as TtBase;

        /// <summary>
        /// True from Apply until the tool completes; GeoChange is set once the tool has changed a
        /// position.
        /// </summary>
        public bool IsEnabled { get; set; }
        public bool GeoChange { get; set; }

        /// <summary>
        /// Leaves ctrl null until Apply, so Clear then only clears Overlay.
        /// </summary>
        public BaseTool() { }

        public BaseTool(GMapControl ctrl)
        {
            this.ctrl = ctrl;
        }

        public event MsgHandler ExitEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add { _mExitHandler += value; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove { _mExitHandler -= value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Apply(GMapControl ctrl)
        {
            // Apply replaces the stored map, so a later Clear removes tagged markers from the map
            // given here.
            this.ctrl = ctrl;
            IsEnabled = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UnApply() { IsEnabled = false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Complete() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exit()
        {
            // UnApply runs before the handlers, so with the base UnApply they already see
            // IsEnabled as false.
            UnApply();
            _mExitHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Removes what the tool put on the map: its overlay's content and the markers it tagged.
        /// </summary>
        public virtual void Clear()
        {
            Overlay?.Clear();
            if (ctrl == null)
                return;
            // ToList takes a snapshot first, because removing markers while the Where query still
            // enumerates the collection would fail. Tag is matched by reference to this tool
            // instance.
            foreach (var m in ctrl.Markers.Where(m => m.Tag == this).ToList())
                ctrl.Markers.Remove(m);
        }

        /// <summary>
        /// The text shown for the mouse position, e.g. "30.1234567, 120.1234567".
        /// </summary>
        public virtual string SetMousePos(PointLatLng pos)
        {
            return $"{pos.Lat:F7}, {pos.Lng:F7}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInfo(GMapPolygon poly)
        {
            Debug.Assert(poly != null);
            // Area is printed with one decimal, e.g. 1234.56 m² shows as 1234.6.
            return $"面积: {Area(poly):F1} m²";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInfo(GMapRoute route)
        {
            Debug.Assert(route != null);
            return $"距离: {Distance(route):F1} m";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetHgtData(GMapPolygon poly)
        {
            // Points keep their order, so the height array lines up with the corners.
            return GetPolyHgtData(poly.Points.Select(p => p.Pos()).ToList());
        }
        /// <summary>
        /// Ground heights (m) at the corners, or null outside the terrain tiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetPolyHgtData(List<AbsPos> points)
        {
            return Component.Survey.SysCfg.Srvs.PlanService.GetElevation(points.ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetHgtData(GMapRoute route)
        {
            return GetRouteHgtData(route.Points.Select(p => p.Pos()).ToList());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetRouteHgtData(List<AbsPos> points)
        {
            return Component.Survey.SysCfg.Srvs.PlanService.GetElevation(points.ToArray());
        }
        /// <summary>
        /// Area in m², from the corners in UTM (shoelace formula).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Area(GMapPolygon poly)
        {
            Debug.Assert(poly != null);
            // Each corner is projected to UTM easting and northing in metres, so the sum comes out
            // in m².
            var pts = poly.Points.Select(i => i.Pos().UTM()).ToList();
            double sum = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                var a = pts[i];
                // The modulo wraps the last corner back to the first, which closes the ring
                // without a repeated point. For a square (0,0),(10,0),(10,10),(0,10), the terms
                // are 0, 100, 100 and 0, which gives 200/2 = 100 m².
                var b = pts[(i + 1) % pts.Count];
                sum += a.Easting * b.Northing - b.Easting * a.Northing;
            }
            // Abs makes the result the same for either winding order. With fewer than three
            // corners the terms cancel or are zero, so the area is 0.
            return Math.Abs(sum) / 2;
        } 
        /// <summary>
        /// Length of the route in metres along the great circles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Distance(GMapRoute route)
        {
            Debug.Assert(route != null);
            // GetDistance returns kilometres. A route with fewer than two points gives 0.
            double km = 0;
            for (int i = 1; i < route.Points.Count; i++)
                km += global::GMap.NET.Projections.MercatorProjection.Instance.GetDistance(route.Points[i - 1], route.Points[i]);
            // For example, 1.2345 km becomes 1234.5 m.
            return km * 1000;
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, string overlayNm)
        {
            // Debug.Assert only runs in debug builds. Every overlay whose Id matches is zoomed in
            // turn, so the last match decides the view.
            Debug.Assert(overlayNm.Length > 0);
            foreach (var item in ctrl.Overlays)
            {
                if (item.Id == overlayNm)
                {
                    ZoomAndCenter(ctrl, item);
                }
            }
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, GMapOverlay ol)
        {
            Debug.Assert(ol != null);
            ZoomAndCenter(ctrl, ol.Points.ToList());
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, List<GMapOverlay> listOverlays)
        {
            List<PointLatLng> points = new List<PointLatLng>();
            foreach (var ol in listOverlays)
            {
                // The points of all overlays are merged so that one rectangle covers them all.
                points = points.Concat(ol.Points).ToList();
            }
            ZoomAndCenter(ctrl, points);
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, List<PointLatLng> points)
        {
            // An empty list leaves the view unchanged, because Min and Max throw on an empty
            // sequence.
            if (points.Count == 0) return;
            double minLat = points.Min(p => p.Lat);
            double maxLat = points.Max(p => p.Lat);
            double minLng = points.Min(p => p.Lng);
            double maxLng = points.Max(p => p.Lng);
            // FromLTRB takes left, top, right and bottom. For points (30,120) and (31,121) the
            // rectangle runs from 120 to 121 in longitude and from 31 down to 30 in latitude.
            RectLatLng rect = RectLatLng.FromLTRB(minLng, maxLat, maxLng, minLat);
            ctrl.SetZoomToFitRect(rect);
            // Centres the map on the middle of the box, (30.5, 120.5) in the example above.
            ctrl.Position = new PointLatLng(rect.LocationMiddle.Lat, rect.LocationMiddle.Lng);
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(GMapMarker marker)
        {
            bool result = IsInNoFlyZone(marker.Position);
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(PointLatLng hitPoint)
        {
            bool result = NoFlyZoneAdmin.IsInNoFlyZone(hitPoint.Pos());
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(List<AbsPos> line)
        {
            bool result = NoFlyZoneAdmin.IsInNoFlyZone(line);
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(List<PointLatLng> hitPoints)
        {
            // Each point is projected to UTM and cast to AbsPos before the line check.
            List<AbsPos> line = hitPoints.Select(i => (AbsPos)i.Pos().UTM()).ToList();
            return IsInNoFlyZone(line);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowNoFlyZone(bool show, bool canHit = true)
        {
            // The zones are drawn by the map's no-fly layer; the tool only switches it.
            NoFlyZoneAdmin.IsVisible = show;
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSelfCross(GMapPolygon poly)
        {
            // The crossing test runs on UTM coordinates in metres rather than on degrees.
            return poly.Points.Select(i => i.Pos().UTM()).IsSelfCross();
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSelfCross(List<PointLatLng> points)
        {
            return points.Select(i => i.Pos().UTM()).IsSelfCross();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateTargetShape(GMapControl map, List<PointLatLng> pts)
        {
            // With no map, or with no overlay whose Id is "Target", nothing is drawn.
            if (map == null)
            {
                return;
            }
            var overlayTarget = map.Overlays.FirstOrDefault((o) => o.Id == "Target");
            if (overlayTarget != null)
            {
                // Only the first PromptMarker is kept.
                var promTarget = overlayTarget.Markers.FirstOrDefault((m) => m is PromptMarker);
                if (promTarget != null)
                {
                    // The overlay is replaced by a new one holding just the prompt marker, so any
                    // other markers are dropped and the overlay moves to the end of Overlays.
                    // Without a prompt marker, the old overlay and its markers stay as they are.
                    map.Overlays.Remove(overlayTarget);
                    overlayTarget = new GMapOverlay();
                    overlayTarget.Id = "Target";
                    overlayTarget.Markers.Add(promTarget);
                    map.Overlays.Add(overlayTarget);
                }
                // Old shapes are cleared so that each call shows only the given points.
                overlayTarget.Shapes.Clear();
                // One ellipse of radius 3 is drawn per point.
                pts.ForEach(p => overlayTarget.Shapes.Add(new Ellipse() { Pos = new PointLatLng(p.Lat, p.Lng), Radius = 3 }));
            }
        }
    }
}
