using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.UObj;
using Component.UAV;
using System.Runtime.Serialization;
namespace Component.Survey
{
    [DataContract]
    public partial class PlanRegion : PlanContainer
    {
        [DataMember]
        public List<Linelatlng> Grid { get; set; }
        /// <summary>
        /// Without DataMember this list is not serialized and is null after deserialization.
        /// </summary>
        public List<Linelatlng> BaseSplitLines { get; set; }
        [DataMember]
        public List<Linelatlng> SplitRegionLines { get; set; }
        [DataMember]
        public List<Linelatlng> SplitTaskLines { get; set; }
        public PlanRegion() : base()
        {
            // Only this constructor sets StartNo; the named one keeps the base value, and
            // deserialization runs neither.
            StartNo = 0;
        }
        public PlanRegion(string name) : base(name)
        {
        }
        /// <summary>
        /// The stripes of the region, taken from its tasks.
        /// </summary>
        public List<PlanStripe> Stripes => Tasks?.OfType<PlanStripe>().ToList();
        public PlanTask Find(AbsPos pos) 
        {
            return null;
        }
        public double Area { get => 0; }
        public bool IsRect { get => true; }
        public double[] HgtData() { return null; }
        public void CollectSorties() 
        {
        }

        /// <summary>
        /// Lays the survey lines over the outline and keeps them in Grid: parallel lines heading
        /// Angle (degrees clockwise from north), LineSpan apart and centred on the outline, each
        /// cut where it crosses the outline, and each flown the other way from the one before.
        /// </summary>
        public List<Linelatlng> GenGrid()
        {
            var zone = BaseZone;
            var pts = Nodes.Select(n => UTMPos.ToUTM(n, zone)).ToList();
            var angle = Setting.Angle * Math.PI / 180;
            // Unit vectors (east, north) along the lines and across them.
            double ax = Math.Sin(angle), ay = Math.Cos(angle), cx = Math.Cos(angle), cy = -Math.Sin(angle);
            var across = pts.Select(p => p.X * cx + p.Y * cy).ToList();
            double lo = across.Min(), hi = across.Max();
            var count = Math.Max(1, (int)Math.Ceiling((hi - lo) / Setting.LineSpan));
            Grid = new List<Linelatlng>();
            for (var k = 0; k < count; k++)
            {
                var s = (lo + hi) / 2 + (k - (count - 1) / 2.0) * Setting.LineSpan;
                // Where the line crosses the sides, as distances along it; inside lies between
                // the first and the second, the third and the fourth, ...
                var cuts = new List<double>();
                for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
                {
                    if ((across[i] <= s) == (across[j] <= s))
                        continue;
                    var t = (s - across[j]) / (across[i] - across[j]);
                    cuts.Add((pts[j].X + t * (pts[i].X - pts[j].X)) * ax + (pts[j].Y + t * (pts[i].Y - pts[j].Y)) * ay);
                }
                cuts.Sort();
                for (var c = 0; c + 1 < cuts.Count; c += 2)
                {
                    var line = new Linelatlng(new UTMPos(cuts[c] * ax + s * cx, cuts[c] * ay + s * cy, zone),
                        new UTMPos(cuts[c + 1] * ax + s * cx, cuts[c + 1] * ay + s * cy, zone));
                    Grid.Add(Grid.Count % 2 == 0 ? line : line.Reverse());
                }
            }
            return Grid;
        }
    }
}
