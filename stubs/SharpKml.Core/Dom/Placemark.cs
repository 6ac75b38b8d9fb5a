// Stand-in for SharpKml (SharpKml.Dom.Placemark): a feature with one geometry.
using System.Xml;

namespace SharpKml.Dom
{
    public class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("Placemark", KmlNamespace);
            WriteFeatureFields(writer);
            Geometry?.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
