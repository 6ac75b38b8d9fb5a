/*
 * Describes one recorded position and its image, and filters lists of such records against a
 * route. A record is filled either property by property or from a point-cloud Pos object, which
 * sets the metre-centre coordinates, the angle, the group and the validity flag. Several
 * properties are second names for others: Index, DateTime and the MeterCenter trio read and write
 * the same backing values as PosIndex, PosDateTime and X, Y, Z. CutPosInfoList reads only Lng and
 * Lat of each record and builds PointD values to measure against the route segments through
 * IndexFunc.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CCIndex
{
    /// <summary>
    /// Plain data holder: no property checks its value, so any agreement between the different
    /// coordinate sets depends on the code that fills the record.
    /// </summary>
    public class PosInfo
    {
        private string posFileName;
        private long posTime;
        private DateTime posDateTime;

        /// <summary>
        /// 实际采集距离（米）
        /// </summary>
        private double distance;

        /// <summary>
        /// Y坐标，实际上是横坐标
        /// </summary>
        private double easting;

        /// <summary>
        /// X坐标，实际上是纵坐标
        /// </summary>
        private double northing;
        private double height;
        private bool zheng;
        private bool qian;
        private bool hou;
        private bool zuo;
        private bool you;
        private int flyLine;
        private double lastTs;
        private bool isValid;
        private bool distanceError;
        private int posIndex;
        /// <summary>
        /// Backing fields for X, Y and Z, which MeterCenterX, MeterCenterY and MeterCenterZ also
        /// expose, so setting either name changes both.
        /// </summary>
        private double x;
        private double y;
        private double z;

        /// <summary>
        /// Leaves every field at its default: strings null, numbers zero, and flags false, IsValid
        /// among them.
        /// </summary>
        public PosInfo()
        {
        }

        public string PosFileName
        {
            get
            {
                return posFileName;
            }
            set
            {
                posFileName = value;
            }
        }
        public Int64 PosTime
        {
            get
            {
                return posTime;
            }
            set
            {
                posTime = value;
            }
        }
        public DateTime PosDateTime
        {
            get
            {
                return posDateTime;
            }
            set
            {
                posDateTime = value;
            }
        }
        public double Distance
        {
            get
            {
                return distance;
            }
            set
            {
                distance = value;
            }
        }
        public double Easting
        {
            get
            {
                return easting;
            }
            set
            {
                easting = value;
            }
        }
        public double Northing
        {
            get
            {
                return northing;
            }
            set
            {
                northing = value;
            }
        }
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
        public bool Zheng
        {
            get
            {
                return zheng;
            }
            set
            {
                zheng = value;
            }
        }
        public bool Qian
        {
            get
            {
                return qian;
            }
            set
            {
                qian = value;
            }
        }
        public bool Hou
        {
            get
            {
                return hou;
            }
            set
            {
                hou = value;
            }
        }
        public bool Zuo
        {
            get
            {
                return zuo;
            }
            set
            {
                zuo = value;
            }
        }
        public bool You
        {
            get
            {
                return you;
            }
            set
            {
                you = value;
            }
        }

        /// <summary>
        /// 航线序号
        /// </summary>
        public int FlyLine
        {
            get
            {
                return flyLine;
            }
            set
            {
                flyLine = value;
            }
        }
        public double LastTs
        {
            get
            {
                return lastTs;
            }
            set
            {
                lastTs = value;
            }
        }
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
            }
        }
        public bool DistanceError
        {
            get
            {
                return distanceError;
            }
            set
            {
                distanceError = value;
            }
        }

        /// <summary>
        /// 记录序号
        /// </summary>
        public int PosIndex
        {
            get
            {
                return posIndex;
            }
            set
            {
                posIndex = value;
            }
        }
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
        public double Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        /// <summary>
        /// A row of the POS table of the index database.
        /// </summary>
        public PosInfo(TORVIRA.Model.PointCloud.CoreData.Pos pos)
        {
            // ImgId and Name both take the Pos file name unchanged; Path, Lng, Lat, FourDirections
            // and the attitude angles are not set here and keep their defaults.
            ImgId = pos.FileName;
            Name = pos.FileName;
            X = pos.MeterCenterX;
            Y = pos.MeterCenterY;
            Z = pos.MeterCenterZ;
            // G receives the Pos XyaAngle value as given, with no unit conversion.
            G = pos.XyaAngle;
            GroupId = pos.GroupId;
            // Every record built from a Pos is marked valid, unlike one from the parameterless
            // constructor.
            IsValid = true;
        }

        /// <summary>
        /// 影像编号（文件名，不含扩展名）
        /// </summary>
        public string ImgId { get; set; }

        /// <summary>
        /// 影像名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// POS 数据所在文件
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Alias of PosIndex; both names share one field.
        /// </summary>
        public int Index { get => PosIndex; set => PosIndex = value; }

        public DateTime DateTime { get => PosDateTime; set => PosDateTime = value; }

        /// <summary>
        /// Lng and Lat are stored values of their own, independent of X, Y, Easting and Northing;
        /// they are the only coordinates CutPosInfoList measures.
        /// </summary>
        public double Lng { get; set; }

        public double Lat { get; set; }

        /// <summary>
        /// N, S, E or W: the side the offset column moves the point to.
        /// </summary>
        public string FourDirections { get; set; }

        /// <summary>
        /// Named like the Pos members the constructor reads, and stored in X, Y and Z.
        /// </summary>
        public double MeterCenterX { get => X; set => X = value; }

        public double MeterCenterY { get => Y; set => Y = value; }

        public double MeterCenterZ { get => Z; set => Z = value; }

        /// <summary>
        /// 航向角（度）
        /// </summary>
        public double G { get; set; }

        public uint GroupId { get; set; }

        /// <summary>
        /// 姿态（度），随影像写入带姿态的位置信息
        /// </summary>
        public double Omega { get; set; }

        public double Phi { get; set; }

        public double Kappa { get; set; }

        /// <summary>
        /// The records whose point lies within distance (m) of the route line through kmlPoints
        /// (lng, lat), in their order.
        /// </summary>
        public static List<PosInfo> CutPosInfoList(List<PosInfo> posList, List<PointD> kmlPoints, double distance)
        {
            // Copies each route point into a new PointD, so the segment list built here does not
            // share objects with kmlPoints.
            var route = kmlPoints.Select(p => new PointD(p.Lng, p.Lat)).ToList();
            // A record is kept if its distance to any segment between consecutive route points, as
            // reported by IndexFunc.PointToSegmentDistance, is at most distance; equal counts as
            // inside, and Any stops at the first segment that qualifies. Example: three route
            // points give Range(0, 2), the segments 0-1 and 1-2. One route point gives no segments
            // and drops every record; zero points give Range a count of -1, which throws
            // ArgumentOutOfRangeException once a record is tested. Where keeps posList order.
            return posList.Where(p => Enumerable.Range(0, route.Count - 1)
                .Any(i => IndexFunc.PointToSegmentDistance(new PointD(p.Lng, p.Lat), route[i], route[i + 1]) <= distance)).ToList();
        }
    }
}
