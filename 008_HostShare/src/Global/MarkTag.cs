using System;
using GMap.NET.WindowsPresentation;

namespace HostShare.Global
{
    /// <summary>
    /// What a mark carries for the map: its text, its sensing circle and that circle's colours.
    /// </summary>
    public class MarkTag
    {
        public string TagString { get; set; } = string.Empty;

        /// <summary>
        /// Whether the mark shows its sensing range as a circle.
        /// </summary>
        public bool PerceptionRange { get; set; }

        public GMapMarker CircleMarker { get; set; }

        public bool HasRadius => CircleMarker != null;

        /// <summary>
        /// Fill and border of the circle, as ARGB numbers and as colour texts.
        /// </summary>
        public Tuple<uint, uint> BrushHexStr { get; set; }
        public Tuple<string, string> BrushStr { get; set; }

        public static MarkTag NewTag() => new MarkTag();
    }
}
