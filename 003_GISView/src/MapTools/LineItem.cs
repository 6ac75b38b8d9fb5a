using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.UAV;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace GISView.MapTools
{
    /// <summary>
    /// An approach line drawn from a route mark: Length m from the mark's point towards the route
    /// point nearest to it, linked to the mark (its marker's ZIndex) of an aircraft's route
    /// (Holder). Lines are kept in one list: RemoveLinkedLines takes a mark's lines off the map,
    /// CalcLinkedLines works them out again and draws them.
    /// </summary>
    public class LineItem
    {
        private static readonly List<LineItem> Items = new List<LineItem>();
        private GMapControl _mMap;
        private GMapRoute _mRoute;
        private int _mZIndex = -1;

        public LineItem(Line line, PointLatLng location, double startWPAlt)
        {
            Line = line;
            Location = location;
            StartWPAlt = startWPAlt;
        }

        public Guid LineID { get; } = Guid.NewGuid();

        public Line Line { get; }

        public PointLatLng Location { get; }

        public double StartWPAlt { get; }

        public PropBag Holder { get; private set; }

        public List<PointLatLng> Points { get; private set; } = new List<PointLatLng>();

        /// <summary>
        /// Whether the line is drawn from the first waypoint of its route.
        /// </summary>
        public bool IsStartLine => Holder != null && Holder.WayPointData.Marker.ZIndex == _mZIndex;

        public static IEnumerable<LineItem> AllLineItems
        {
            get
            {
                lock (Items) return Items.ToList();
            }
        }

        public static LineItem GetLineItemByLineID(Guid id) => AllLineItems.FirstOrDefault(l => l.LineID == id);

        public void AttachToMap(GMapControl map)
        {
            _mMap = map;
            Draw();
        }

        /// <summary>
        /// Takes the line off the map for good.
        /// </summary>
        public void UnAttachItem(GMapControl map)
        {
            Undraw();
            lock (Items) Items.Remove(this);
        }

        public void CalcLine(int zIndex, UAVItem uav)
        {
            Holder = uav.PropBag;
            _mZIndex = zIndex;
            var from = new AbsPos(Location.Lng, Location.Lat);
            var near = Holder.RuntimeMission.RoutePoints.Where(p => Fun.GetDist(p, from) > 1).OrderBy(p => Fun.GetDist(p, from)).FirstOrDefault();
            var ratio = near == null ? 0 : Math.Min(1, Line.Length / Fun.GetDist(near, from));
            Points = new List<PointLatLng>
            {
                Location,
                near == null ? Location : new PointLatLng(Location.Lat + (near.Lat - Location.Lat) * ratio, Location.Lng + (near.Lng - Location.Lng) * ratio)
            };
            lock (Items)
                if (!Items.Contains(this)) Items.Add(this);
            Draw();
        }

        public static void RemoveLinkedLines(int zIndex, UAVItem uav) => Linked(zIndex, uav).ForEach(l => l.Undraw());

        public static void CalcLinkedLines(int zIndex, UAVItem uav) => Linked(zIndex, uav).ForEach(l => l.CalcLine(zIndex, uav));

        private static List<LineItem> Linked(int zIndex, UAVItem uav) =>
            AllLineItems.Where(l => l._mZIndex == zIndex && l.Holder == uav.PropBag).ToList();

        private void Draw()
        {
            Undraw();
            if (_mMap == null || Points.Count < 2) return;
            _mRoute = new GMapRoute(Points) { Tag = this };
            _mMap.MapRoutes.Add(_mRoute);
        }

        private void Undraw()
        {
            if (_mRoute != null) _mMap?.MapRoutes.Remove(_mRoute);
            _mRoute = null;
        }
    }
}
