// Stand-in for SharpKml (SharpKml.Dom.CoordinateCollection): the ordered coordinates of a line or ring.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SharpKml.Base;

namespace SharpKml.Dom
{
    /// <summary>
    /// Only adding and enumerating are offered here, unlike SharpKml, whose CoordinateCollection is
    /// a full ICollection with Count, Remove and Clear.
    /// </summary>
    public class CoordinateCollection : IEnumerable<Vector>
    {
        private readonly List<Vector> points = new List<Vector>();

        public CoordinateCollection()
        {
        }

        public CoordinateCollection(IEnumerable<Vector> points)
        {
            this.points.AddRange(points);
        }

        public void Add(Vector point)
        {
            points.Add(point);
        }

        public IEnumerator<Vector> GetEnumerator() => points.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Writes &lt;coordinates&gt; with one "lon,lat[,alt]" tuple a line.</summary>
        internal void WriteTo(XmlWriter writer)
        {
            writer.WriteElementString("coordinates", Element.KmlNamespace,
                string.Join("\n", points.Select(p => p.ToKml(","))));
        }
    }
}
