using System;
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

        public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// Same direction, length 1. The zero vector gives NaN components.
        /// </summary>
        public Vector3D normalized => this * (1 / Magnitude);

        public static Vector3D operator *(Vector3D v, double k) => new Vector3D(v.X * k, v.Y * k, v.Z * k);

        public static double Dot(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        /// <summary>
        /// Cross product with the Y axis (0, 1, 0). With Y up this turns a horizontal direction by
        /// 90 degrees in the horizontal plane: (1, 0, 0) gives (0, 0, 1).
        /// </summary>
        public Vector3D CrossY() => new Vector3D(-Z, 0, X);

        public static void EarthFrame2BodyFrame(IReadOnlyList<float> rpyRad, IReadOnlyList<float> ef, IList<float> bf)
        {
            // The body-to-earth matrix is a rotation, so its transpose takes earth to body.
            var m = BodyToEarth(rpyRad);
            for (int i = 0; i < 3; i++)
                bf[i] = (float)(m[0, i] * ef[0] + m[1, i] * ef[1] + m[2, i] * ef[2]);
        }

        public static void BodyFrame2EarthFrame(IReadOnlyList<float> rpyRad, IReadOnlyList<float> bf, IList<float> ef)
        {
            var m = BodyToEarth(rpyRad);
            for (int i = 0; i < 3; i++)
                ef[i] = (float)(m[i, 0] * bf[0] + m[i, 1] * bf[1] + m[i, 2] * bf[2]);
        }

        /// <summary>
        /// Z-Y-X (yaw, pitch, roll) rotation matrix from body to earth frame.
        /// </summary>
        private static double[,] BodyToEarth(IReadOnlyList<float> rpyRad)
        {
            double cr = Math.Cos(rpyRad[0]), sr = Math.Sin(rpyRad[0]);
            double cp = Math.Cos(rpyRad[1]), sp = Math.Sin(rpyRad[1]);
            double cy = Math.Cos(rpyRad[2]), sy = Math.Sin(rpyRad[2]);
            return new[,]
            {
                { cp * cy, sr * sp * cy - cr * sy, cr * sp * cy + sr * sy },
                { cp * sy, sr * sp * sy + cr * cy, cr * sp * sy - sr * cy },
                { -sp, sr * cp, cr * cp }
            };
        }
    }
}
