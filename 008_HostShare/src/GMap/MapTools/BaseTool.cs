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
using MapType = GMap.NET.MapType;
using MessageBoxResult = MahApps.Metro.Controls.Dialogs.MessageDialogResult;

namespace HostShare.GMap.MapTools
{
    public class BaseTool
    {
        public delegate void MsgHandler(BaseTool sender, string info);

        protected GMapOverlay Overlay;
        private MsgHandler to;

        public event MsgHandler ExitEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add { }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Apply(GMapControl ctrl) { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UnApply() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Complete() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Exit() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInfo(GMapPolygon poly)
        {
            Debug.Assert(poly != null);
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInfo(GMapRoute route)
        {
            Debug.Assert(route != null);
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetHgtData(GMapPolygon poly)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetPolyHgtData(List<AbsPos> points)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetHgtData(GMapRoute route)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double[] GetRouteHgtData(List<AbsPos> points)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Area(GMapPolygon poly)
        {
            Debug.Assert(poly != null);
            return 0;
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Distance(GMapRoute route)
        {
            Debug.Assert(route != null);
            return 0;
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, string overlayNm)
        {
            Debug.Assert(overlayNm.Length > 0);
            // Every overlay with a matching Id triggers a zoom, so with duplicate Ids the last
            // match decides the final view.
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
                // All overlays' points are pooled, so one rect covers them all.
                points = points.Concat(ol.Points).ToList();
            }
            ZoomAndCenter(ctrl, points);
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomAndCenter(GMapControl ctrl, List<PointLatLng> points)
        {
            // With no points the view is left as it is, and the LINQ Min/Max calls below, which
            // throw on an empty sequence, are never reached.
            if (points.Count == 0) return;
            double minLat = points.Min(p => p.Lat);
            double maxLat = points.Max(p => p.Lat);
            double minLng = points.Min(p => p.Lng);
            double maxLng = points.Max(p => p.Lng);
            // FromLTRB takes left, top, right, bottom, so longitude goes first and top is the
            // largest latitude. For points (10, 20) and (12, 25) as (lat, lng), the rect runs from
            // lng 20 to 25 and from lat 12 down to 10, with its middle at (11, 22.5).
            RectLatLng rect = RectLatLng.FromLTRB(minLng, maxLat, maxLng, minLat);
            ctrl.SetZoomToFitRect(rect);
            // The centre is set after the zoom, so the view ends up on the rect's middle.
            ctrl.Position = new PointLatLng(rect.LocationMiddle.Lat, rect.LocationMiddle.Lng);
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(GMapMarker marker)
        {
            bool result = true;
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(PointLatLng hitPoint)
        {
            bool result = true;
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(List<AbsPos> line)
        {
            bool result = true;
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInNoFlyZone(List<PointLatLng> hitPoints)
        {
            // Points go through the same UTM conversion and are then checked by the AbsPos
            // overload.
            List<AbsPos> line = hitPoints.Select(i => i.Pos().UTM()).ToList();
            return IsInNoFlyZone(line);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowNoFlyZone(bool show, bool canHit = true)
        {
        } 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSelfCross(GMapPolygon poly)
        {
            // The crossing test runs on points converted with Pos().UTM(), not on raw latitude and
            // longitude.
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
            if (map == null)
            {
                return;
            }
            // Nothing is drawn unless an overlay with Id "Target" is already on the map.
            var overlayTarget = map.Overlays.FirstOrDefault((o) => o.Id == "Target");
            if (overlayTarget != null)
            {
                // When a PromptMarker exists, the overlay is rebuilt with only that marker, so
                // other markers on "Target" are dropped. Removing and re-adding also moves the
                // overlay to the end of Overlays.
                var promTarget = overlayTarget.Markers.FirstOrDefault((m) => m is PromptMarker);
                if (promTarget != null)
                {
                    map.Overlays.Remove(overlayTarget);
                    overlayTarget = new GMapOverlay();
                    overlayTarget.Id = "Target";
                    overlayTarget.Markers.Add(promTarget);
                    map.Overlays.Add(overlayTarget);
                }
                // Old shapes are cleared before redrawing, so each call shows exactly one radius-3
                // ellipse per point in pts. An empty pts leaves no shapes.
                overlayTarget.Shapes.Clear();
                pts.ForEach(p => overlayTarget.Shapes.Add(new Ellipse() { Pos = new PointLatLng(p.Lat, p.Lng), Radius = 3 }));
            }
        }
    }
}
