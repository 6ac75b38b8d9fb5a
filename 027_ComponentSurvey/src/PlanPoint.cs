using System;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// A point of a region's outline (PlanRegion.Points), with the name of the region part it
    /// belongs to.
    /// </summary>
    public class PlanPoint : StudyPoint, ICloneable
    {
        public string RegionName { get; set; }

        public PlanPoint()
        {
        }

        public PlanPoint(StudyPoint p)
        {
            Id = p.Id;
            X = p.X;
            Y = p.Y;
            Z = p.Z;
            Index = p.Index;
        }

        public object Clone() => MemberwiseClone();

        /// <summary> The point in the cutter's plane (X latitude, Y longitude), without a zone. </summary>
        public static implicit operator UTMPos(PlanPoint p) => new UTMPos(p.X, p.Y);
    }
}
