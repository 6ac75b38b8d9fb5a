/*
 * A 3D offset whose X, Y and Z components are fixed at construction, plus a settable Tag; Zero is
 * one shared instance built by the static constructor. Offsets add component by component, compare
 * by exact component equality, and give a horizontal length, a full length, a heading and a
 * Vector3D with Y and Z swapped.
 */
using System;
using Component.Share;

namespace Component.GIS
{
    [Serializable]
    public class RelPos
    {
        private readonly double _mX;
        private readonly double _mY;
        private readonly double _mZ;

        public static readonly RelPos Zero;

        /// <summary>
        /// Tag is the only field that can change after construction, and it takes no part in
        /// Equals.
        /// </summary>
        object _mTag=null;
        static RelPos()
        {
            Zero = new RelPos();
        }

        public RelPos(double x, double y, double z)
        {
            _mX = x;
            _mY = y;
            _mZ = z;
        }

        public RelPos(double x, double y)
        {
            _mX = x;
            _mY = y;
            _mZ = 0;
        }

        public RelPos()
        {
            _mX = 0;
            _mY = 0;
            _mZ = 0;
        }

        /// <summary>
        /// Only X and Y are checked, so an offset of (0, 0, 5) still counts as zero.
        /// </summary>
        public bool IsZero => _mX == 0 && _mY == 0;

        public override string ToString()
        {
            return " X=" + _mX + " Y=" + _mY + " Z=" + _mZ;
        }

        /// <summary>
        /// Fields are read directly, so a null operand throws; (1,2,0) + (3,4,1) gives a new
        /// (4,6,1).
        /// </summary>
        public static RelPos operator +(RelPos pos1, RelPos pos2)
        {
            var x = pos1._mX + pos2._mX;
            var y = pos1._mY + pos2._mY;
            var z = pos1._mZ + pos2._mZ;

            return new RelPos(x, y, z);
        }

        public override bool Equals(object obj)
        {
            // The exact type check means a derived instance never equals a RelPos, and since
            // components compare with ==, an offset holding NaN is not equal even to itself.
            if (obj == null || obj.GetType() != typeof(RelPos)) return false;

            var other = (RelPos)obj;

            return _mX == other._mX && _mY == other._mY && _mZ == other._mZ;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        ///     X坐标
        /// </summary>
        public double X => _mX;

        /// <summary>
        ///     Y坐标
        /// </summary>
        public double Y => _mY;

        /// <summary>
        ///     Z坐标
        /// </summary>
        public double Z => _mZ;

        public object Tag { get { return _mTag; } set { _mTag = value; } }

        /// <summary> Horizontal length. </summary>
        public double DistFlat => Math.Sqrt(_mX * _mX + _mY * _mY);

        /// <summary>
        /// This length includes Z, while DistFlat drops it: (3, 4, 12) gives 13 here but 5 flat.
        /// </summary>
        public double Magnitude => Math.Sqrt(_mX * _mX + _mY * _mY + _mZ * _mZ);

        /// <summary> Heading of the offset in radians, clockwise from north (+Y). </summary>
        public double Yaw => Math.Atan2(_mX, _mY);

        /// <summary> The offset with Y up and Z north, as route directions are kept. </summary>
        public Vector3D ToVector3D() => new Vector3D(_mX, _mZ, _mY);
    }
}
