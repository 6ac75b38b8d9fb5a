// Stand-in for SharpKml (SharpKml.Dom.LinearRing): a closed line, the edge of a polygon.
using System.Xml;

namespace SharpKml.Dom
{
    public class LinearRing : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("LinearRing", KmlNamespace);
            Coordinates?.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
