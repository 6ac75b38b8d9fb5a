using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CCIndex
{
    /*
     * 主要是计算经纬度等函数
     */
    public class IndexFunc
    {
        /// <summary>
        /// 处理pos文件，输出pos数组
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string[] PosFileDataFormat(string[] data)
        {
            // Every entry is cut at blanks, tabs and commas; the non-empty pieces are the fields.
            return data.SelectMany(d => (d ?? "").Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(f => f.Trim()).ToArray();
        }


        /// <summary>
        /// 计算两点经纬度的距离
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static double ApproxDistance(PointD point1, PointD point2)
        {
            // Haversine on a sphere of radius 6371 km, points in degrees (Lng, Lat), metres out.
            const double r = 6371000;
            double lat1 = point1.Lat * Math.PI / 180, lat2 = point2.Lat * Math.PI / 180;
            double dLat = lat2 - lat1, dLng = (point2.Lng - point1.Lng) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * r * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>  
        /// 返回文件名  
        /// </summary>  
        /// <param name="filePath">路径</param>  
        /// <returns>文件名</returns>  
        public static string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        /// <summary>  
        /// 传入点经纬度计算方位角
        /// </summary>  
        /// <returns></returns>
        public static double GetAngle(double firstLng, double firstLat, double nextLng, double nextLat)
        {
            // Initial bearing from north, clockwise, 0 to 360 degrees.
            double lat1 = firstLat * Math.PI / 180, lat2 = nextLat * Math.PI / 180;
            double dLng = (nextLng - firstLng) * Math.PI / 180;
            double y = Math.Sin(dLng) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLng);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }


        /// <summary>  
        /// 以位置计算增速点（中间点）为基础计算拍摄点（位置计算增速点的中间点）
        /// </summary>  
        /// <returns></returns>
        public static PointD GetMiddlePoint(double firstLng, double firstLat, double nextLng, double nextLat)
        {
            return new PointD((firstLng + nextLng) / 2, (firstLat + nextLat) / 2);
        }


        /// <summary>
        /// 判断点是否在多边形范围之内
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        public static bool IsInPolygon(PointD checkPoint, List<PointD> polygonPoints)
        {
            // Ray casting towards +Lng: inside when the ray crosses the outline an odd number of
            // times.
            bool inside = false;
            for (int i = 0, j = polygonPoints.Count - 1; i < polygonPoints.Count; j = i++)
            {
                PointD a = polygonPoints[i], b = polygonPoints[j];
                if ((a.Lat > checkPoint.Lat) != (b.Lat > checkPoint.Lat) &&
                    checkPoint.Lng < (b.Lng - a.Lng) * (checkPoint.Lat - a.Lat) / (b.Lat - a.Lat) + a.Lng)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// 判断kml点坐标范围是否全部在航带范围之内，有一个点不在就，返回false
        /// </summary>
        /// <param name="kmlPoints"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        public static bool KmlIsInPolygon(List<PointD> kmlPoints, List<PointD> polygonPoints)
        {
            return kmlPoints.All(p => IsInPolygon(p, polygonPoints));
        }

        
        /// <summary>
        /// 以斩航高为线，计算斜航高方法一,计算的斜航高，航向pos点重叠度，和pos点落空度
        /// </summary>
        /// <param name="ceAngle"></param>
        /// <param name="startPoint"></param>
        /// <param name="posCpd"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="p4"></param>
        /// <returns></returns>
        public static void GetCeShe(double ceAngle, double[] startPoint, PosFileCamPhotoData posCpd, out PointD p1, out PointD p2, out PointD p3, out PointD p4)
        {
            // The oblique camera looks ceAngle degrees off the vertical along +X (the flight
            // direction frame of GetEndPointByTrigonometricToPd); its view centre lies
            // Height * tan(ceAngle) ahead. The footprint is that centre ± ZhengChang along the line
            // and ± ZhengKuan across it: p1 near left, p2 near right, p3 far right, p4 far left.
            double centre = posCpd.Height * Math.Tan(ceAngle * Math.PI / 180);
            Footprint(startPoint, centre - posCpd.ZhengChang, centre + posCpd.ZhengChang, posCpd.ZhengKuan, posCpd.ZhengKuan,
                out p1, out p2, out p3, out p4);
        }

        /// <summary>
        /// 以落空度为线，计算斜航高方法二,计算的斜航高，航向pos点重叠度，和pos点落空度
        /// </summary>
        /// <param name="ceAngle"></param>
        /// <param name="startPoint"></param>
        /// <param name="posCpd"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="p4"></param>
        /// <returns></returns>
        public static void GetCeSheHou(double ceAngle, double[] startPoint, PosFileCamPhotoData posCpd, out PointD p1, out PointD p2, out PointD p3, out PointD p4)
        {
            // From the near edge of the oblique view: it starts CePosStartChang ahead and reaches
            // CeDingChang further, CeDiChang wide at the near edge and CeDiChangHou at the far edge;
            // the tilt stretches the far edge by CeGaoHou / CeGao. p1 near left, p2 near right,
            // p3 far right, p4 far left.
            double near = posCpd.CePosStartChang;
            double far = near + posCpd.CeDingChang * (posCpd.CeGao > 0 ? posCpd.CeGaoHou / posCpd.CeGao : 1) / Math.Cos(ceAngle * Math.PI / 180);
            Footprint(startPoint, near, far, posCpd.CeDiChang / 2, posCpd.CeDiChangHou / 2, out p1, out p2, out p3, out p4);
        }


        /// <summary>
        /// 勾股定理计算坐标点
        /// </summary>
        /// <param name="angle">计算的航高角度</param>
        /// <param name="startPoint">起算点</param>
        /// <param name="distance">航高</param>
        /// <returns>返回经度和维度</returns>
        public static double[] GetEndPointByTrigonometric(double angle, double[] startPoint, double distance)
        {
            PointD end = GetEndPointByTrigonometricToPd(angle, startPoint, distance);
            return new[] { end.Lng, end.Lat };
        }


        /// <summary>
        /// 勾股定理计算坐标点
        /// </summary>
        /// <param name="angle">计算的航高角度</param>
        /// <param name="startPoint">起算点</param>
        /// <param name="distance">航高</param>
        /// <returns>返回PointD类</returns>
        public static PointD GetEndPointByTrigonometricToPd(double angle, double[] startPoint, double distance)
        {
            // Angle counts from +X (east) toward +Y (north); metres become degrees at 1852 m per
            // arc minute, the longitude scaled by the latitude.
            double mToLng = 1.0 / (1852 * 60 * Math.Cos(startPoint[1] / 180 * Math.PI));
            double mToLat = 1.0 / (1852 * 60);
            return new PointD(startPoint[0] + mToLng * distance * Math.Cos(angle / 180 * Math.PI),
                startPoint[1] + mToLat * distance * Math.Sin(angle / 180 * Math.PI));
        }

        /// <summary>
        /// 在航飞排除的时候，使用全部航带匹配，得到对应匹配的航带，即当前姿态
        /// </summary>
        /// <param name="vaidPosIndex"></param>
        /// <param name="cameraName"></param>
        /// <param name="zhengOpk"></param>
        /// <param name="cameraOpk"></param>
        /// <returns></returns>
        public static PhotoOpk GetThisCameraOpk(int vaidPosIndex, string cameraName, List<PhotoOpk> zhengOpk, Dictionary<string, PhotoOpk> cameraOpk)
        {
            // The strip attitude of the POS record turned by the camera's mounting attitude.
            if (vaidPosIndex < 0 || vaidPosIndex >= zhengOpk.Count || !cameraOpk.TryGetValue(cameraName, out PhotoOpk mount)) return null;
            PhotoOpk strip = zhengOpk[vaidPosIndex];
            PhotoOpk opk = AngleFunc.Z2Q(AngleFunc.R2(strip.Omega, strip.Phi, strip.Kappa) * AngleFunc.R2(mount.Omega, mount.Phi, mount.Kappa));
            opk.PhotoName = strip.PhotoName;
            opk.X = strip.X;
            opk.Y = strip.Y;
            opk.Z = strip.Z;
            return opk;
        }


        /// <summary>
        /// 计算图片航向重叠率
        /// </summary>
        /// <param name="thisList">整航列表</param>
        /// <param name="hxList">航向重叠添加了数据</param>
        /// <param name="hxDistance">使用的重叠距离</param>
        /// <returns></returns>
        public static List<PosInfo> CalcHx(List<PosInfo> thisList, out List<string> hxList, out double hxDistance)
        {
            // Distance is the step from the previous record (Lng, Lat); hxDistance is the median
            // step, and a step over 1.5 times it is a gap in the forward overlap: such records get
            // DistanceError and their names go to hxList.
            hxList = new List<string>();
            for (int i = 1; i < thisList.Count; i++)
                thisList[i].Distance = ApproxDistance(new PointD(thisList[i - 1].Lng, thisList[i - 1].Lat), new PointD(thisList[i].Lng, thisList[i].Lat));
            List<double> steps = thisList.Skip(1).Select(p => p.Distance).ToList();
            hxDistance = steps.Count == 0 ? 0.0 : AngleFunc.Median(steps, steps.Count);
            foreach (PosInfo pos in thisList.Skip(1))
            {
                pos.DistanceError = pos.Distance > hxDistance * 1.5;
                if (pos.DistanceError) hxList.Add(pos.Name);
            }
            return thisList;
        }


        /// <summary>
        /// 合并字节
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte[] CopyByteWithTow(byte[] a, byte[] b)
        {
            return a.Concat(b).ToArray();
        }

        /// <summary>
        /// 截取一部分byte出来
        /// </summary>
        /// <param name="array"></param>
        /// <param name="begin"></param>
        /// <param name="bLen"></param>
        /// <returns></returns>
        public static byte[] GetLittleByteFromArray(byte[] array, int begin, int bLen)
        {
            byte[] part = new byte[bLen];
            Array.Copy(array, begin, part, 0, bLen);
            return part;
        }

        /// <summary>
        /// 调用cmd命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static string CmdByProcess(string cmd)
        {
            // Runs the command in cmd.exe and returns what it printed.
            using (Process process = Process.Start(new ProcessStartInfo("cmd.exe", "/c " + cmd)
                   { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// 图片编码
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            return ImageCodecInfo.GetImageEncoders().FirstOrDefault(e => e.MimeType == mimeType);
        }

        /// <summary>
        /// 图片旋转180
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="savePath"></param>
        /// <param name="myImageCodecInfo"></param>
        /// <param name="myEncoderParameters"></param>
        /// <param name="isZheng"></param>
        /// <returns></returns>
        public static void ImageRotate180(string filePath, string savePath, ImageCodecInfo myImageCodecInfo, EncoderParameters myEncoderParameters, bool isZheng)
        {
            // An upright photo is saved as it is, any other turned by 180 degrees.
            using (Bitmap image = new Bitmap(filePath))
            {
                if (!isZheng) image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                image.Save(savePath, myImageCodecInfo, myEncoderParameters);
            }
        }
        /// <summary>
        /// Corners of a footprint between near and far metres ahead of startPoint (lng, lat) along
        /// +X, halfNear and halfFar metres to either side at its near and far edge.
        /// </summary>
        private static void Footprint(double[] startPoint, double near, double far, double halfNear, double halfFar,
            out PointD p1, out PointD p2, out PointD p3, out PointD p4)
        {
            double[] nearMid = GetEndPointByTrigonometric(0, startPoint, near);
            double[] farMid = GetEndPointByTrigonometric(0, startPoint, far);
            p1 = GetEndPointByTrigonometricToPd(90, nearMid, halfNear);
            p2 = GetEndPointByTrigonometricToPd(-90, nearMid, halfNear);
            p3 = GetEndPointByTrigonometricToPd(-90, farMid, halfFar);
            p4 = GetEndPointByTrigonometricToPd(90, farMid, halfFar);
        }

        /// <summary>
        /// Metres from point to the segment a-b (all lng, lat), on the local plane of a.
        /// </summary>
        internal static double PointToSegmentDistance(PointD point, PointD a, PointD b)
        {
            double mx = 1852 * 60 * Math.Cos(a.Lat / 180 * Math.PI), my = 1852 * 60;
            double bx = (b.Lng - a.Lng) * mx, by = (b.Lat - a.Lat) * my;
            double px = (point.Lng - a.Lng) * mx, py = (point.Lat - a.Lat) * my;
            double len = bx * bx + by * by;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, (px * bx + py * by) / len));
            return Math.Sqrt((px - t * bx) * (px - t * bx) + (py - t * by) * (py - t * by));
        }
    }

    /// <summary>
    /// 计算姿态
    /// </summary>
    public class AngleFunc
    {
        /// <summary>
        /// 得到角度
        /// </summary>
        /// <param name="zhengOpk">正片的姿态</param>
        /// <param name="ceOpk">原始每12片的姿态</param>
        /// <param name="n">正片正视影像张数</param>
        /// <returns>12张相机角度</returns>
        public static PhotoOpk DsAngel(List<PhotoOpk> zhengOpk, List<PhotoOpk> ceOpk, int n, string name)
        {
            // The mounting of camera name: for each of the first n photos, the turn from the
            // vertical photo's attitude to the oblique one (R2(zheng)ᵀ · R2(ce)), as omega, phi
            // and kappa; the median of each angle over the photos.
            List<PhotoOpk> turns = zhengOpk.Zip(ceOpk, (z, c) => Z2Q(Rzh(new[] { z.Omega, z.Phi, z.Kappa }, new[] { c.Omega, c.Phi, c.Kappa })))
                .Take(n).ToList();
            if (turns.Count == 0) return null;
            return new PhotoOpk
            {
                PhotoName = name,
                Omega = Median(turns.Select(t => t.Omega).ToList(), turns.Count),
                Phi = Median(turns.Select(t => t.Phi).ToList(), turns.Count),
                Kappa = Median(turns.Select(t => t.Kappa).ToList(), turns.Count)
            };
        }

        /// <summary>
        /// 计算矩阵
        /// </summary>
        /// <param name="omega"></param>
        /// <param name="phi"></param>
        /// <param name="kappa"></param>
        /// <returns></returns>
        public static LinearAlgebra.Matrix R2(double omega, double phi, double kappa)
        {
            // R = Rω · Rφ · Rκ, angles in degrees.
            double o = omega * Math.PI / 180, p = phi * Math.PI / 180, k = kappa * Math.PI / 180;
            return new LinearAlgebra.Matrix(new[,]
            {
                { Math.Cos(p) * Math.Cos(k), -Math.Cos(p) * Math.Sin(k), Math.Sin(p) },
                { Math.Cos(o) * Math.Sin(k) + Math.Sin(o) * Math.Sin(p) * Math.Cos(k), Math.Cos(o) * Math.Cos(k) - Math.Sin(o) * Math.Sin(p) * Math.Sin(k), -Math.Sin(o) * Math.Cos(p) },
                { Math.Sin(o) * Math.Sin(k) - Math.Cos(o) * Math.Sin(p) * Math.Cos(k), Math.Sin(o) * Math.Cos(k) + Math.Cos(o) * Math.Sin(p) * Math.Sin(k), Math.Cos(o) * Math.Cos(p) }
            });
        }


        //取一组观测数据的中值
        internal static double Median(IList<double> a, int n)
        {
            List<double> sorted = a.Take(n).OrderBy(v => v).ToList();
            return sorted.Count % 2 == 1 ? sorted[sorted.Count / 2] : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2;
        }

        private static LinearAlgebra.Matrix Rzh(double[] a, double[] b)
        {
            // The turn from attitude a (omega, phi, kappa) to attitude b: R2(a)ᵀ · R2(b).
            return R2(a[0], a[1], a[2]).Transpose() * R2(b[0], b[1], b[2]);
        }

        public static PhotoOpk Z2Q(LinearAlgebra.Matrix r)
        {
            // The omega, phi and kappa (degrees) of R2's matrix.
            return new PhotoOpk
            {
                Omega = Math.Atan2(-r[1, 2], r[2, 2]) * 180 / Math.PI,
                Phi = Math.Asin(Math.Max(-1, Math.Min(1, r[0, 2]))) * 180 / Math.PI,
                Kappa = Math.Atan2(-r[0, 1], r[0, 0]) * 180 / Math.PI
            };
        }
    }
}
