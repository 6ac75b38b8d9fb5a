// Stand-in for SharpKml (SharpKml.Base.Serializer): turns an element tree into KML text.
using System.IO;
using System.Text;
using System.Xml;

namespace SharpKml.Base
{
    public class Serializer
    {
        /// <summary>The text of the last Serialize call.</summary>
        public string Xml { get; private set; }

        public void Serialize(Element root)
        {
            using (var text = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(text, WriterSettings(true)))
                {
                    writer.WriteStartDocument();
                    root.WriteTo(writer);
                    writer.WriteEndDocument();
                }
                Xml = text.ToString();
            }
        }

        internal static XmlWriterSettings WriterSettings(bool closeOutput) => new XmlWriterSettings
        {
            Encoding = new UTF8Encoding(false),
            Indent = true,
            CloseOutput = closeOutput
        };

        /// <summary>Makes the XML declaration say utf-8, the encoding the text is saved in.</summary>
        private sealed class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => new UTF8Encoding(false);
        }
    }
}
