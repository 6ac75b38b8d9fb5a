// Stand-in for SharpKml (SharpKml.Engine.KmlFile): a KML document that can be saved to a stream.
using System.IO;
using System.Xml;
using SharpKml.Base;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public class KmlFile
    {
        private readonly Element root;

        private KmlFile(Element root)
        {
            this.root = root;
        }

        /// <summary>A feature given as the root is put inside a &lt;kml&gt; element, as a KML file needs.
        /// The stand-in gives no element an id, so duplicate ids cannot arise whatever duplicates says.</summary>
        public static KmlFile Create(Element root, bool duplicates)
        {
            return new KmlFile(root is Feature feature ? new Kml { Feature = feature } : root);
        }

        /// <summary>Writes the document as UTF-8 KML; the stream stays open.</summary>
        public void Save(Stream stream)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, Serializer.WriterSettings(false)))
            {
                writer.WriteStartDocument();
                root.WriteTo(writer);
                writer.WriteEndDocument();
            }
        }
    }
}
