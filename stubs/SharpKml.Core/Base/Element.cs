// Stand-in for SharpKml (SharpKml.Base.Element): a KML element that writes itself as XML.
using System.Xml;

namespace SharpKml.Base
{
    public abstract class Element
    {
        internal const string KmlNamespace = "http://www.opengis.net/kml/2.2";
        internal const string GxNamespace = "http://www.google.com/kml/ext/2.2";

        internal abstract void WriteTo(XmlWriter writer);

        internal static void WriteText(XmlWriter writer, string name, string value)
        {
            if (value != null)
                writer.WriteElementString(name, KmlNamespace, value);
        }

        internal static void WriteBool(XmlWriter writer, string name, bool? value)
        {
            if (value.HasValue)
                writer.WriteElementString(name, KmlNamespace, value.Value ? "1" : "0");
        }
    }
}
