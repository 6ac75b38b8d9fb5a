using System;

namespace Component.Share
{
    /// <summary>
    /// Turn geometry between two horizontal unit directions kept with X east, Y up and Z north.
    /// Yaws are radians, clockwise from north.
    /// </summary>
    public static class VectorHelper
    {
        /// <summary>
        /// The side the turn from d1 to d2 bends to, as d1's unit normal toward the turn centre:
        /// sol1 for a left turn, sol2 for a right one. Both stay null when the directions are
        /// parallel or opposite, where no single turn centre exists.
        /// </summary>
        public static void FindSolution(Vector3D d1, Vector3D d2, out Vector3D? sol1, out Vector3D? sol2)
        {
            sol1 = sol2 = null;
            var cross = d1.X * d2.Z - d1.Z * d2.X;
            if (Math.Abs(cross) < 1e-9)
                return;
            if (cross > 0)
                sol1 = d1.CrossY();
            else
                sol2 = d1.CrossY() * -1;
        }

        /// <summary>
        /// Radius of the arc that meets both legs one unit from the corner (0 without a side),
        /// with the yaw in along d1 and the yaw out along d2.
        /// </summary>
        public static void FindTurnRadius(Vector3D d1, Vector3D d2, Vector3D? sol, out double radius, out double ain, out double aout)
        {
            ain = Math.Atan2(d1.X, d1.Z);
            aout = Math.Atan2(d2.X, d2.Z);
            var half = Math.Acos(Math.Max(-1, Math.Min(1, Vector3D.Dot(d1, d2)))) / 2;
            radius = sol == null ? 0 : 1 / Math.Tan(half);
        }

        /// <summary>The same angle within -π (excluded) and π.</summary>
        public static double GetYaw(double angle)
        {
            angle %= 2 * Math.PI;
            if (angle > Math.PI) angle -= 2 * Math.PI;
            if (angle <= -Math.PI) angle += 2 * Math.PI;
            return angle;
        }
    }
}
