using System;
using System.Collections.Generic;

namespace CCIndex
{
    /// <summary>
    /// 像控点航线计算范围对象
    /// </summary>
    public class FlyLineRange
    {
        private int flyLine; //航线序号(按顺航线方向编排，从0 开始)
        private PointD posPoint; //航线位置点（对应航线坐标系的原点）
        private double flyAngle; //航线方向角-度数（左顺-右顺）
        private double flyLineDistance; //航线间距
        private List<PointD> range; //航线计算范围

        /// <summary>
        /// 航线对象构造函数
        /// </summary>
        /// <param name="mFlyLine"></param>
        /// <param name="mPosPoint"></param>
        /// <param name="mFlyAngle"></param>
        public FlyLineRange(int mFlyLine, PointD mPosPoint, double mFlyAngle)
        {
            FlyLine = mFlyLine;
            PosPoint = mPosPoint;
            FlyAngle = mFlyAngle;

            // Degrees per metre, taking 1852 m per arc minute. At latitude 0 this is 1/111120; at
            // 60° it doubles to 1/55560. PosPoint.Y must be latitude in degrees.
            MToLng = 1.0 / (1852 * 60 * Math.Cos(PosPoint.Lat / 180 * Math.PI));
            MToLat = 1.0 / (1852 * 60);
            RangeDistance = 1000;
        }

        public int FlyLine { get => flyLine; set => flyLine = value; }

        public PointD PosPoint { get => posPoint; set => posPoint = value; }

        public double FlyAngle { get => flyAngle; set => flyAngle = value; }

        public double FlyLineDistance { get => flyLineDistance; set => flyLineDistance = value; }

        public List<PointD> Range { get => range; set => range = value; }

        public readonly double MToLng;
        public readonly double MToLat;
        public readonly double RangeDistance;

        public void SetRange(double mFlyLineDistance)
        {
            FlyLineDistance = mFlyLineDistance;
            List<PointD> mFlyLineRange = new List<PointD>();

            // Left and right are the two perpendiculars to FlyAngle; the 1000 m offset goes along
            // FlyAngle.
            double mOverlapX = 1000, mLeft = FlyAngle - 90, mRight = FlyAngle + 90;

            // Half the part of the 1000 m range left outside the strip, rounded up: spacing 300 or
            // 301 gives 350. Spacing above 1000 gives a negative offset.
            int mOverlapY_int = int.Parse(Math.Ceiling((RangeDistance - FlyLineDistance) / 2.0).ToString());
            double mOverlapY = (double)mOverlapY_int;

            PointD mLeftTopPoint = GetEndPointByTrigonometricToPd(mLeft, PosPoint, mOverlapY);
            PointD mLeftTopPoint_ = GetEndPointByTrigonometricToPd(FlyAngle, mLeftTopPoint, mOverlapX);
            PointD mRightTopPoint = GetEndPointByTrigonometricToPd(mRight, PosPoint, mOverlapY);
            PointD mRightTopPoint_ = GetEndPointByTrigonometricToPd(FlyAngle, mRightTopPoint, mOverlapX);
            // The bottom corners are the two side points, so the range is a rectangle mOverlapY
            // to either side and 1000 m along the line.
            PointD mLeftBottomPoint_ = mLeftTopPoint;
            PointD mRightBottomPoint_ = mRightTopPoint;

            mFlyLineRange.Add(mLeftTopPoint_);
            mFlyLineRange.Add(mRightTopPoint_);
            mFlyLineRange.Add(mRightBottomPoint_);
            mFlyLineRange.Add(mLeftBottomPoint_);
            // Repeating the first corner closes the ring, so Range always holds five points.
            mFlyLineRange.Add(mLeftTopPoint_);

            Range = mFlyLineRange;
        }

        public PointD GetEndPointByTrigonometricToPd(double angle, PointD startPoint, double distance)
        {
            // C# % keeps the sign, so -90 stays -90; sine and cosine give the same result either
            // way.
            if (angle < 0 || angle > 360)
            {
                angle = angle % 360;
            }

            // Angle counts from +X toward +Y. Metres become degree offsets added to the start
            // point.
            double mDeltaXToLng = MToLng * distance * Math.Cos(angle / 180 * Math.PI); // X = R * cos (rad) + lng0
            double mDeltaYToLat = MToLat * distance * Math.Sin(angle / 180 * Math.PI); // Y = R * sin (rad) + lat0

            return new PointD(mDeltaXToLng + startPoint.Lng, mDeltaYToLat + startPoint.Lat);
        }
    }
}
