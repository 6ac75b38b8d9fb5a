// Stand-in for GMap.NET.WindowsPresentation (GMapMarker): a WPF element pinned to a lat/lng on a GMapControl.
using System.Windows;
using System.Windows.Controls;

namespace GMap.NET.WindowsPresentation
{
    public class GMapMarker
    {
        private PointLatLng position;
        private FrameworkElement shape;
        private Point offset;
        private int zIndex;

        protected GMapMarker()
        {
        }

        public GMapMarker(PointLatLng pos)
        {
            position = pos;
        }

        /// <summary>The map that last laid this marker out; null until it is shown.</summary>
        internal GMapControl Map { get; set; }

        public PointLatLng Position
        {
            get => position;
            set
            {
                position = value;
                Map?.UpdateMarkerLocalPosition(this);
            }
        }

        /// <summary>The element drawn for the marker; its top-left sits on the position plus Offset.</summary>
        public FrameworkElement Shape
        {
            get => shape;
            set
            {
                shape = value;
                OnShapeChanged();
                Map?.InvalidateMap();
            }
        }

        /// <summary>Shift in pixels from the position to the shape's top-left corner.</summary>
        public Point Offset
        {
            get => offset;
            set
            {
                offset = value;
                Map?.UpdateMarkerLocalPosition(this);
            }
        }

        public int ZIndex
        {
            get => zIndex;
            set
            {
                zIndex = value;
                if (shape != null)
                    Panel.SetZIndex(shape, value);
            }
        }

        public object Tag { get; set; }

        /// <summary>The shape's size: its set Width/Height, else its laid-out size.</summary>
        public Size Size
        {
            get
            {
                if (shape == null)
                    return new Size(0, 0);
                double w = double.IsNaN(shape.Width) ? shape.ActualWidth : shape.Width;
                double h = double.IsNaN(shape.Height) ? shape.ActualHeight : shape.Height;
                return new Size(w, h);
            }
        }

        internal virtual void OnShapeChanged()
        {
        }

        /// <summary>Brings the shape up to date with the map before it is placed (routes and polygons redraw their outline).</summary>
        internal virtual void UpdateShape(GMapControl map)
        {
        }
    }
}
