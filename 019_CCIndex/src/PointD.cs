/*
 * Holds one plane point as a longitude and latitude pair of doubles, read and written through Lng
 * and Lat; the parameterless constructor leaves both at zero.
 */
using System.ComponentModel;

namespace CCIndex
{
    /// <summary>
    /// 表示一个二维平面上的点，用P表示。
    /// </summary>
    public class PointD
    {
        private double lng;
        private double lat;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public PointD()
        {
        }
        /// <summary>
        /// Stores x in Lng and y in Lat, so callers pass longitude first, as PosInfo.CutPosInfoList
        /// does.
        /// </summary>
        public PointD(double x, double y)
        {
            lng = x;
            lat = y;
        }

        /// <summary>
        /// X坐标值。
        /// </summary>
        [Browsable(false)]
        public double Lng
        {
            get
            {
                return lng;
            }
            set
            {
                lng = value;
            }
        }

        public double Lat
        {
            get
            {
                return lat;
            }
            set
            {
                lat = value;
            }
        }
    }
}
