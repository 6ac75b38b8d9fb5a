// Stand-in for SharpKml (SharpKml.Dom.Point): a single coordinate.
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom
{
    /// <summary>
    /// Lacks the extrude and altitude mode of SharpKml's Point.
    /// </summary>
    public class Point : Geometry
    {
        public Vector Coordinate { get; set; }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("Point", KmlNamespace);
            if (Coordinate != null)
                writer.WriteElementString("coordinates", KmlNamespace, Coordinate.ToKml(","));
            writer.WriteEndElement();
        }
    }
}
