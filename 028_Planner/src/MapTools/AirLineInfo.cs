/*
 * Holds one line drawn as an area, set once in the constructor and read-only afterwards. The point
 * list is copied into a new list, while the corner heights and inner lines keep the caller's own
 * lists, so later changes to those lists show through here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GMap.NET;

namespace Planner.MapTools
{
    /// <summary>
    /// A line drawn as an area: its name, shape (closed, curved, locked), look, corner points and
    /// heights, inner lines, order and flight height.
    /// </summary>
    public class AirLineInfo
    {
        /// <summary>
        /// No argument is checked: null points make ToList throw, while null corner heights or
        /// inner lines are simply stored.
        /// </summary>
        public AirLineInfo(bool isHidden, string name, bool isClosed, bool isCurved, bool isLocked, double width, Color color,
            List<PointLatLng> points, List<double> cornerAltitudes, List<List<PointLatLng>> innerLines, int order, int layer, double altitude)
        {
            IsHidden = isHidden;
            Name = name;
            IsClosed = isClosed;
            IsCurved = isCurved;
            IsLocked = isLocked;
            Width = width;
            Color = color;
            Points = points.ToList();
            // Not copied, unlike Points: this is the caller's list itself.
            CornerAltitudes = cornerAltitudes;
            InnerLines = innerLines;
            Order = order;
            Layer = layer;
            Altitude = altitude;
        }

        public bool IsHidden { get; }
        public string Name { get; }
        public bool IsClosed { get; }
        public bool IsCurved { get; }
        public bool IsLocked { get; }
        public double Width { get; }
        public Color Color { get; }
        public List<PointLatLng> Points { get; }
        public List<double> CornerAltitudes { get; }
        public List<List<PointLatLng>> InnerLines { get; }
        public int Order { get; }
        public int Layer { get; }
        public double Altitude { get; }
    }
}
