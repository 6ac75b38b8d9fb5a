// Stand-in for SharpKml (SharpKml.Dom.LineString): an open line through coordinates.
using System.Xml;

namespace SharpKml.Dom
{
    /// <summary>
    /// Unlike SharpKml's LineString, this stub has no tessellate setting.
    /// </summary>
    public class LineString : Geometry
    {
        public bool? Extrude { get; set; }

        public AltitudeMode? AltitudeMode { get; set; }

        public CoordinateCollection Coordinates { get; set; }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("LineString", KmlNamespace);
            WriteBool(writer, "extrude", Extrude);
            WriteAltitudeMode(writer, AltitudeMode);
            Coordinates?.WriteTo(writer);
            writer.WriteEndElement();
        }

        internal static void WriteAltitudeMode(XmlWriter writer, AltitudeMode? mode)
        {
            if (mode.HasValue)
                WriteText(writer, "altitudeMode", mode.Value == Dom.AltitudeMode.Absolute ? "absolute" : "relativeToGround");
        }
    }
}
