using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// The region as the map tools cut and split it: its outline as numbered points, its kind and
    /// the crossings of the cut line found on it.
    /// </summary>
    public partial class PlanRegion
    {
        private List<PlanPoint> points;

        /// <summary>
        /// The outline, numbered from 1 (X latitude, Y longitude), made from Nodes on first use;
        /// SyncPos writes it back to Nodes.
        /// </summary>
        public List<PlanPoint> Points
        {
            get => points ?? (points = (Nodes ?? new List<AbsPos>()).Select((n, i) => new PlanPoint { Id = i + 1, X = n.Lat, Y = n.Lng, Z = n.Alt }).ToList());
            set => points = value;
        }

        public void SyncPos()
        {
            Nodes = Points.Select(p => new AbsPos(p.Y, p.X, p.Z)).ToList();
        }

        /// <summary> Kind of region and how a water region is flown (SysDictEntry ids; 0 land, survey). </summary>
        [System.Runtime.Serialization.DataMember]
        public int Type { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int EomFlyMode { get; set; }

        /// <summary> Where the cut line crosses this outline, in the order the cutter pairs them. </summary>
        public List<Linelatlng> IntersectionList { get => intersectionList ?? (intersectionList = new List<Linelatlng>()); set => intersectionList = value; }
        private List<Linelatlng> intersectionList;

        /// <summary> North-west and north-east corners of the outline's box. </summary>
        public AbsPos Point_NW => new AbsPos(Points.Min(p => p.Y), Points.Max(p => p.X));

        public AbsPos Point_NE => new AbsPos(Points.Max(p => p.Y), Points.Max(p => p.X));

        /// <summary> The outlines the region is made of (one), and their points. </summary>
        public IEnumerable<PlanRegion> GetPointLists() => new[] { this };

        public List<PlanPoint>[] GetPointListLinks() => new[] { Points };
    }
}
