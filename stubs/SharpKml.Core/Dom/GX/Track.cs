// Stand-in for SharpKml (SharpKml.Dom.GX.Track): a path of coordinates with optional times (<gx:Track>).
using System;
using System.Collections.Generic;
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom.GX
{
    /// <summary>
    /// Writes only when and gx:coord elements; SharpKml's Track also carries an altitude mode and
    /// angles, which this stub lacks.
    /// </summary>
    public class Track : Geometry
    {
        private readonly List<Vector> coordinates = new List<Vector>();
        private readonly List<DateTime> when = new List<DateTime>();

        public IEnumerable<Vector> Coordinates => coordinates;

        public IEnumerable<DateTime> When => when;

        public void AddCoordinate(Vector coordinate)
        {
            coordinates.Add(coordinate);
        }

        public void AddWhen(DateTime time)
        {
            when.Add(time);
        }

        internal override void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("gx", "Track", GxNamespace);
            foreach (DateTime time in when)
                writer.WriteElementString("when", KmlNamespace, XmlConvert.ToString(time, XmlDateTimeSerializationMode.RoundtripKind));
            foreach (Vector coordinate in coordinates)
                writer.WriteElementString("gx", "coord", GxNamespace, coordinate.ToKml(" "));
            writer.WriteEndElement();
        }
    }
}
