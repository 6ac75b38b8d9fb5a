using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Component.UAV;
using GMap.NET;

namespace GISView.MapTools
{
    /// <summary>
    /// A point of an aircraft's route drawn on the map: the route's first waypoint (its takeoff
    /// point) or its fixed landing point (IsFixedLand), with the approach lines drawn from it. A
    /// fixed mark stays where it is when dragged. Its marker (Marker) carries it on the map.
    /// </summary>
    public class MarkItem : Border
    {
        public MarkItem(UAVItem uav, PointLatLng location, string text, bool isFixedLand = false)
        {
            Uav = uav;
            IsFixedLand = isFixedLand;
            Width = Height = 16;
            CornerRadius = new CornerRadius(8);
            Background = isFixedLand ? Brushes.OrangeRed : Brushes.DodgerBlue;
            BorderBrush = Brushes.White;
            BorderThickness = new Thickness(2);
            ToolTip = text;
            Marker = new GMapMarkerAdv(location) { Shape = this, Offset = new Point(-8, -8) };
        }

        public UAVItem Uav { get; }

        public GMapMarkerAdv Marker { get; }

        public PointLatLng Location
        {
            get => Marker.Position;
            set => Marker.Position = value;
        }

        public bool Fixed { get; set; }

        public bool IsFixedLand { get; }

        /// <summary>
        /// Keeps the mark fully opaque while it is dragged.
        /// </summary>
        public bool ForceNotTransparentShow { get; set; }

        public double BorderOpacity
        {
            get => BorderBrush.Opacity;
            set => BorderBrush = new SolidColorBrush(((SolidColorBrush)BorderBrush).Color) { Opacity = value };
        }

        /// <summary>
        /// The altitude (m) the route flies the point at; 0 before it is known.
        /// </summary>
        public double UAVAlt { get; set; }

        public List<LineItem> Lines { get; set; } = new List<LineItem>();

        public ClientTransact GetTransactItem() => Uav.PropBag.Transact;

        public static bool IsLocationValid(PointLatLng point) =>
            !point.IsEmpty && point.Lat >= -90 && point.Lat <= 90 && point.Lng >= -180 && point.Lng <= 180;

        public override string ToString() => $"{ToolTip}: {Location.Lat:F7},{Location.Lng:F7},{UAVAlt}";
    }
}
