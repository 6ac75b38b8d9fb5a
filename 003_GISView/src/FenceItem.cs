using System.Collections.Generic;
using GMap.NET;

namespace GISView
{
    /// <summary>
    /// A fence as FenceForm edits it: a circle (one centre, Radius in km) or a polygon (up to six
    /// corners), its Altitude (m), its FenceId, the Name it is sent under and TriggerAction
    /// (0x01 inverted).
    /// </summary>
    public class FenceItem
    {
        public enum FenceType
        {
            Circle,
            Polygon
        }

        public FenceItem(FenceType type, List<PointLatLng> points)
        {
            Type = type;
            Points = points ?? new List<PointLatLng>();
        }

        public FenceType Type { get; }

        public List<PointLatLng> Points { get; }

        public string Name { get; set; }

        public double Radius { get; set; }

        public double Altitude { get; set; }

        public string FenceId { get; set; }

        public byte TriggerAction { get; set; }

        public override string ToString() => FenceId;
    }
}
