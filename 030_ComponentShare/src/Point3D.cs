/*
 * Holds one point as three doubles X, Y and Z, each a plain get/set property over its own private
 * field with no checks.
 */
namespace Component.Share
{
    public struct Point3D
    {
        private double m_x;
        private double m_y;
        private double m_z;

        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double Z
        {
            get { return m_z; }
            set { m_z = value; }
        }
    }
}
