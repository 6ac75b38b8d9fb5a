// Stand-in for SharpKml (SharpKml.Dom.Document): a feature that holds other features in order.
using System.Collections.Generic;
using System.Xml;

namespace SharpKml.Dom
{
    public class Document : Feature
    {
        private readonly List<Feature> features = new List<Feature>();

        /// <summary>
        /// Holds only features; SharpKml's Document can also hold schemas, which this stub lacks.
        /// </summary>
        public void AddFeature(Feature feature)
        {
            features.Add(feature);
        }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("Document", KmlNamespace);
            WriteFeatureFields(writer);
            foreach (Feature feature in features)
                feature.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
