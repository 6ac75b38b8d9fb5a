using System.Collections.Generic;
using GMap.NET;

namespace Planner.Models
{
    /// <summary> The outline a node marker stands for. </summary>
    public class PathShape
    {
        public List<PointLatLng> Points { get; set; } = new List<PointLatLng>();
    }

    /// <summary> An outline kept as a rectangle (north-west, north-east, south-east, south-west). </summary>
    public class RectangleShape : PathShape
    {
    }
}
