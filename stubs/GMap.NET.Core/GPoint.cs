// Stand-in for GMap.NET.Core (GMap.NET.GPoint): a point in whole pixels.
using System;

namespace GMap.NET
{
    public struct GPoint
    {
        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public long X { get; }

        public long Y { get; }

        /// <summary>Straight-line distance in pixels.</summary>
        public double DistanceTo(GPoint other)
        {
            double dx = X - other.X;
            double dy = Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
