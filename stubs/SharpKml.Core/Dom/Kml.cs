// Stand-in for SharpKml (SharpKml.Dom.Kml): the <kml> root holding one feature.
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("kml", KmlNamespace);
            writer.WriteAttributeString("xmlns", "gx", null, GxNamespace);
            Feature?.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
