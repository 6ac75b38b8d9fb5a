// Stand-in for GMap.NET.WindowsPresentation (GMapControl): a plain WPF map surface with no tiles.
// It keeps the view (centre and zoom, web Mercator), shows the markers, routes, polygons and
// overlays at their pixel positions, converts local pixels <-> lat/lng and pans with DragButton.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsPresentation
{
    public class GMapControl : Grid
    {
        private const int MaxZoomLevel = 24;

        private readonly Canvas markerLayer = new Canvas();
        private readonly Path centerCross;
        private readonly TextBlock descriptionLabel;
        private PointLatLng position;
        private double zoom = 12;
        private bool refreshPending;
        private bool dragging;
        private Point dragStart;
        private double dragCenterX;
        private double dragCenterY;

        public GMapControl()
        {
            Background = Brushes.WhiteSmoke;
            ClipToBounds = true;
            centerCross = new Path
            {
                Stroke = Brushes.Red,
                StrokeThickness = 1,
                Data = Geometry.Parse("M -10,0 L 10,0 M 0,-10 L 0,10"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false,
                Visibility = Visibility.Collapsed
            };
            descriptionLabel = new TextBlock
            {
                Margin = new Thickness(8),
                Padding = new Thickness(4, 2, 4, 2),
                Background = new SolidColorBrush(Color.FromArgb(200, 255, 255, 255)),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                IsHitTestVisible = false,
                Visibility = Visibility.Collapsed
            };
            Children.Add(markerLayer);
            Children.Add(centerCross);
            Children.Add(descriptionLabel);

            Markers.CollectionChanged += (s, e) => InvalidateMap();
            MapRoutes.CollectionChanged += (s, e) => InvalidateMap();
            Overlays.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                    foreach (GMapOverlay o in e.OldItems)
                        o.Control = null;
                if (e.NewItems != null)
                    foreach (GMapOverlay o in e.NewItems)
                        o.Control = this;
                InvalidateMap();
            };
            SizeChanged += (s, e) => InvalidateMap();
        }

        public GMapProvider MapProvider { get; set; } = new GMapProvider();

        /// <summary>The lat/lng at the centre of the control.</summary>
        public PointLatLng Position
        {
            get => position;
            set
            {
                position = value;
                InvalidateMap();
            }
        }

        /// <summary>Zoom level, 0 (whole world in 256 pixels) to 24; each step doubles the scale.</summary>
        public double Zoom
        {
            get => zoom;
            set
            {
                zoom = Math.Max(0, Math.Min(MaxZoomLevel, value));
                InvalidateMap();
            }
        }

        /// <summary>The zoom the view is to show; setting it zooms the map there.</summary>
        public double PreferredCameraZoom
        {
            get => Zoom;
            set => Zoom = value;
        }

        /// <summary>UTM zone number (1-60) of the map centre.</summary>
        public int Zone => (int)Math.Floor((position.Lng + 180) / 6) % 60 + 1;

        public ObservableCollection<GMapMarker> Markers { get; } = new ObservableCollection<GMapMarker>();

        public ObservableCollection<GMapRoute> MapRoutes { get; } = new ObservableCollection<GMapRoute>();

        public ObservableCollection<GMapOverlay> Overlays { get; } = new ObservableCollection<GMapOverlay>();

        /// <summary>Shows a cross at the map centre.</summary>
        public bool ShowCenter
        {
            get => centerCross.Visibility == Visibility.Visible;
            set => centerCross.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Whether dragging with DragButton pans the map.</summary>
        public bool CanDragMap { get; set; } = true;

        /// <summary>The mouse button that pans the map.</summary>
        public MouseButton DragButton { get; set; } = MouseButton.Left;

        /// <summary>The tool tip shown over the map.</summary>
        public ToolTip MapToolTip
        {
            get => ToolTip as ToolTip;
            set => ToolTip = value;
        }

        /// <summary>Raised by callers around a Position change that must not reach the map setter.
        /// The stand-in loads no tiles, so it has no setter to hold back and only keeps the flag.</summary>
        public bool IgnoreMapSetter { get; set; }

        /// <summary>Local pixel (from the control's top-left) to lat/lng.</summary>
        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            CenterPixel(out double cx, out double cy);
            return MapProvider.Projection.FromPixelToLatLng(cx + x - ActualWidth / 2, cy + y - ActualHeight / 2, zoom);
        }

        /// <summary>Lat/lng to the local pixel, rounded.</summary>
        public GPoint FromLatLngToLocal(PointLatLng point)
        {
            Point p = ToLocal(point);
            return new GPoint((long)Math.Round(p.X), (long)Math.Round(p.Y));
        }

        /// <summary>The local pixel of a lat/lng, as FromLatLngToLocal.</summary>
        public GPoint GetPoint(PointLatLng point) => FromLatLngToLocal(point);

        /// <summary>Zooms to the largest whole level at which the box fits the control and centres on it.
        /// False while the control has no size yet.</summary>
        public bool SetZoomToFitRect(RectLatLng rect)
        {
            if (ActualWidth <= 0 || ActualHeight <= 0)
                return false;
            var projection = MapProvider.Projection;
            var topLeft = new PointLatLng(rect.Lat, rect.Lng);
            var bottomRight = new PointLatLng(rect.Lat - rect.HeightLat, rect.Lng + rect.WidthLng);
            for (int z = MaxZoomLevel; z >= 0; z--)
            {
                projection.FromLatLngToPixel(topLeft, z, out double x1, out double y1);
                projection.FromLatLngToPixel(bottomRight, z, out double x2, out double y2);
                if (Math.Abs(x2 - x1) <= ActualWidth && Math.Abs(y2 - y1) <= ActualHeight)
                {
                    zoom = z;
                    Position = rect.LocationMiddle;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Moves the marker's shape to the marker's position (plus Offset) in the current view.</summary>
        public void UpdateMarkerLocalPosition(GMapMarker marker)
        {
            FrameworkElement shape = marker?.Shape;
            if (shape == null)
                return;
            Point p = ToLocal(marker.Position);
            Canvas.SetLeft(shape, p.X + marker.Offset.X);
            Canvas.SetTop(shape, p.Y + marker.Offset.Y);
            Panel.SetZIndex(shape, marker.ZIndex);
        }

        /// <summary>Shows string.Format(description, arguments) in a label on the map.</summary>
        public void ShowLableDescription(string description, params object[] arguments)
        {
            descriptionLabel.Text = string.Format(description, arguments);
            descriptionLabel.Visibility = string.IsNullOrEmpty(descriptionLabel.Text) ? Visibility.Collapsed : Visibility.Visible;
        }

        internal Point ToLocal(PointLatLng point)
        {
            CenterPixel(out double cx, out double cy);
            MapProvider.Projection.FromLatLngToPixel(point, zoom, out double x, out double y);
            return new Point(x - cx + ActualWidth / 2, y - cy + ActualHeight / 2);
        }

        /// <summary>Lays the map out again once the current work on the dispatcher is done.</summary>
        internal void InvalidateMap()
        {
            if (refreshPending)
                return;
            refreshPending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(Refresh));
        }

        private void Refresh()
        {
            markerLayer.Children.Clear();
            foreach (GMapMarker marker in AllMarkers())
            {
                marker.Map = this;
                marker.UpdateShape(this);
                FrameworkElement shape = marker.Shape;
                if (shape == null || shape.Parent != null)
                    continue;
                markerLayer.Children.Add(shape);
                UpdateMarkerLocalPosition(marker);
            }
            refreshPending = false;
        }

        private IEnumerable<GMapMarker> AllMarkers()
        {
            IEnumerable<GMapMarker> all = Markers.Concat(MapRoutes);
            foreach (GMapOverlay o in Overlays)
                all = all.Concat(o.Markers).Concat(o.Routes).Concat(o.Polygons);
            return all.ToList();
        }

        private void CenterPixel(out double x, out double y) =>
            MapProvider.Projection.FromLatLngToPixel(position, zoom, out x, out y);

        /// <summary>Raised on the second press of a double click, as a Control raises it.</summary>
        public event MouseButtonEventHandler MouseDoubleClick;

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ClickCount == 2)
                MouseDoubleClick?.Invoke(this, e);
            if (e.Handled || !CanDragMap || e.ChangedButton != DragButton)
                return;
            dragging = true;
            dragStart = e.GetPosition(this);
            CenterPixel(out dragCenterX, out dragCenterY);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging)
                return;
            Point p = e.GetPosition(this);
            Position = MapProvider.Projection.FromPixelToLatLng(dragCenterX - (p.X - dragStart.X), dragCenterY - (p.Y - dragStart.Y), zoom);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (!dragging || e.ChangedButton != DragButton)
                return;
            dragging = false;
            ReleaseMouseCapture();
        }
    }
}
