using System.Collections;
using System.Collections.Generic;

namespace Component.Share
{
    public struct Vector3D
    {
        /// <summary>
        /// Never assigned, so it keeps the struct default of (0, 0, 0).
        /// </summary>
        public readonly static Vector3D Zero;

        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3D(Vector3D pt)
        {
            X = pt.X;
            Y = pt.Y;
            Z = pt.Z;
        }

        public Vector3D(Point3D pt)
        {
            X = pt.X;
            Y = pt.Y;
            Z = pt.Z;
        }

        /// <summary>
        /// Points from start to end. Start (1, 2, 3) and end (4, 6, 3) give (3, 4, 0).
        /// </summary>
        public Vector3D(Point3D startPoint, Point3D endPoint)
        {
            X = endPoint.X - startPoint.X;
            Y = endPoint.Y - startPoint.Y;
            Z = endPoint.Z - startPoint.Z;
        }

        public static void EarthFrame2BodyFrame(IReadOnlyList<float> rpyRad, IReadOnlyList<float> ef, IList<float> bf)
        {
        }

        public static void BodyFrame2EarthFrame(IReadOnlyList<float> rpyRad, IReadOnlyList<float> bf, IList<float> ef)
        {
        }
    }
}
