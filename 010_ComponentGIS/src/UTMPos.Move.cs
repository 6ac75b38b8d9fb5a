using System;

namespace Component.GIS
{
    /// <summary>
    /// Moving and turning a grid point (the map tools' mesh and cut geometry).
    /// </summary>
    public partial struct UTMPos
    {
        public int zoneNumber => Zone;

        /// <summary> Squared grid distance to b. </summary>
        public double DistanceSquared(UTMPos b) => DeltaX(b, this) * DeltaX(b, this) + DeltaY(b, this) * DeltaY(b, this);

        /// <summary> The point turned about center by ang radians, counter-clockwise on the grid. </summary>
        public UTMPos Rotate(UTMPos center, double ang)
        {
            double dx = DeltaX(this, center), dy = DeltaY(this, center);
            return new UTMPos(center.X + dx * Math.Cos(ang) - dy * Math.Sin(ang), center.Y + dx * Math.Sin(ang) + dy * Math.Cos(ang), Zone) { Alt = Alt };
        }

        /// <summary> The point moved dist metres along a bearing in degrees, clockwise from grid north (as Bearing). </summary>
        public UTMPos MoveAngle(double bearing, double dist)
        {
            double rad = bearing * Math.PI / 180;
            return Move(dist * Math.Sin(rad), dist * Math.Cos(rad));
        }

        public UTMPos Move(double dx, double dy) => new UTMPos(this, dx, dy) { Alt = Alt };
    }
}
