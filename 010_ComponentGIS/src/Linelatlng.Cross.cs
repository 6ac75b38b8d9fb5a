using System;

namespace Component.GIS
{
    /// <summary>
    /// Where two segments meet (the region cutter's geometry).
    /// </summary>
    public partial struct Linelatlng
    {
        /// <summary>
        /// The point where the segments cross, ends included, as a line of no length; null when
        /// they are parallel or do not reach each other.
        /// </summary>
        public Linelatlng? Intersection(Linelatlng other)
        {
            double dx = UTMPos.DeltaX(P2, P1), dy = UTMPos.DeltaY(P2, P1);
            double ex = UTMPos.DeltaX(other.P2, other.P1), ey = UTMPos.DeltaY(other.P2, other.P1);
            double div = dx * ey - dy * ex;
            if (Math.Abs(div) <= 1e-12 * Math.Sqrt((dx * dx + dy * dy) * (ex * ex + ey * ey)))
                return null;
            double fx = UTMPos.DeltaX(other.P1, P1), fy = UTMPos.DeltaY(other.P1, P1);
            double t = (fx * ey - fy * ex) / div, s = (fx * dy - fy * dx) / div;
            if (t < 0 || t > 1 || s < 0 || s > 1)
                return null;
            var p = new UTMPos(UTMPos.CalX(P1, t * dx), UTMPos.CalY(P1, t * dy), P1.Zone);
            return new Linelatlng(p, p);
        }

        /// <summary>
        /// Whether the segments share a point: they cross, or an end of one lies on the other
        /// (a line of no length is a point).
        /// </summary>
        public bool Intersect(Linelatlng other)
        {
            if (Intersection(other).HasValue)
                return true;
            return OnSegment(other.P1) || OnSegment(other.P2) || other.OnSegment(P1) || other.OnSegment(P2);
        }

        private bool OnSegment(UTMPos p)
        {
            double dx = UTMPos.DeltaX(P2, P1), dy = UTMPos.DeltaY(P2, P1);
            double px = UTMPos.DeltaX(p, P1), py = UTMPos.DeltaY(p, P1);
            double len2 = dx * dx + dy * dy;
            // Rounding of the coordinates' size (metres or degrees).
            double tol = 1e-12 * (Math.Abs(P1.X) + Math.Abs(P1.Y) + Math.Abs(P2.X) + Math.Abs(P2.Y) + 1);
            if (len2 == 0)
                return Math.Abs(px) <= tol && Math.Abs(py) <= tol;
            double t = (px * dx + py * dy) / len2, len = Math.Sqrt(len2);
            return t >= -tol / len && t <= 1 + tol / len && Math.Abs(px * dy - py * dx) <= tol * len;
        }
    }
}
