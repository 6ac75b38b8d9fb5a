using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.Models
{
    /// <summary>
    /// A node drawn on a map overlay: its markers and the path through its points.
    /// </summary>
    public class GMapNode : BaseNode
    {
        public static GMapNode CreateInstance(NodeType type) => new GMapNode { Tag = type };

        public GMapOverlay Overlay { get; set; }

        public List<BaseMarker> Markers { get; } = new List<BaseMarker>();

        public List<PointLatLng> Path { get; } = new List<PointLatLng>();

        /// <summary> Takes the node's markers (what is not one is skipped). </summary>
        public void AddNode(List<BaseMarker> markers)
        {
            foreach (var m in markers.Where(m => m != null))
            {
                m.Node = this;
                Markers.Add(m);
            }
        }

        /// <summary> Takes the path and draws it on the node's overlay. </summary>
        public void AddPath(List<PointLatLng> points)
        {
            Path.AddRange(points);
            Overlay?.Routes.Add(new GMapRoute(Path) { Shape = new Path { Stroke = Brushes.Red, StrokeThickness = 2 } });
        }
    }
}
