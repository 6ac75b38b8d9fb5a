// Stand-in for SharpKml (SharpKml.Dom.Feature): what a document or placemark has in common.
using System;
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public abstract class Feature : Element
    {
        public string Name { get; set; }

        public bool? Open { get; set; }

        public Description Description { get; set; }

        public Uri StyleUrl { get; set; }

        /// <summary>Writes the feature's own fields in the order KML 2.2 gives them.</summary>
        internal void WriteFeatureFields(XmlWriter writer)
        {
            WriteText(writer, "name", Name);
            WriteBool(writer, "open", Open);
            WriteText(writer, "description", Description?.Text);
            WriteText(writer, "styleUrl", StyleUrl?.OriginalString);
        }
    }
}
