// Stand-in for SharpKml (SharpKml.Dom.MultipleGeometry): several geometries as one (<MultiGeometry>).
using System.Collections.Generic;
using System.Xml;

namespace SharpKml.Dom
{
    public class MultipleGeometry : Geometry
    {
        private readonly List<Geometry> geometries = new List<Geometry>();

        /// <summary>A null geometry (an empty part of a plan) adds nothing.</summary>
        public void AddGeometry(Geometry geometry)
        {
            if (geometry != null)
                geometries.Add(geometry);
        }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("MultiGeometry", KmlNamespace);
            foreach (Geometry geometry in geometries)
                geometry.WriteTo(writer);
            writer.WriteEndElement();
        }
    }
}
