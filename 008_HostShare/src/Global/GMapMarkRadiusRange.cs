using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.GIS;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// A circle of Radius pixels around a mark, its sensing range.
    /// </summary>
    public class GMapMarkRadiusRange : GMapMarker
    {
        private readonly Ellipse _mCircle = new Ellipse { StrokeThickness = 1 };

        /// <summary>
        /// The circle around center; edge is a point on it.
        /// </summary>
        public GMapMarkRadiusRange(UTMPos center, UTMPos edge)
            : base(new PointLatLng(center.ToLLA().Lat, center.ToLLA().Lng))
        {
            Shape = _mCircle;
            Radius = center.Distance(edge);
        }

        public Brush Background
        {
            get => _mCircle.Fill;
            set => _mCircle.Fill = value;
        }

        public Brush BorderBrush
        {
            get => _mCircle.Stroke;
            set => _mCircle.Stroke = value;
        }

        public double Radius
        {
            get => _mCircle.Width / 2;
            set
            {
                _mCircle.Width = _mCircle.Height = 2 * value;
                Offset = new Point(-value, -value);
            }
        }
    }
}
