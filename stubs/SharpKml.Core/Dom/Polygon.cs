// Stand-in for SharpKml (SharpKml.Dom.Polygon): an area bounded by its outer ring.
using System.Xml;

namespace SharpKml.Dom
{
    public class Polygon : Geometry
    {
        public OuterBoundary OuterBoundary { get; set; }

        /// <summary>
        /// Writes the outer ring only; SharpKml's Polygon can also hold inner boundaries.
        /// </summary>
        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("Polygon", KmlNamespace);
            if (OuterBoundary?.LinearRing != null)
            {
                writer.WriteStartElement("outerBoundaryIs", KmlNamespace);
                OuterBoundary.LinearRing.WriteTo(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
