using System.Collections.Generic;
using System.Drawing.Imaging;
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
            return null;
        }


        /// <summary>
        /// 计算两点经纬度的距离
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static double ApproxDistance(PointD point1, PointD point2)
        {
            return 0;
        }

        /// <summary>  
        /// 返回文件名  
        /// </summary>  
        /// <param name="filePath">路径</param>  
        /// <returns>文件名</returns>  
        public static string GetFileName(string filePath)
        {
            return null;
        }

        /// <summary>  
        /// 传入点经纬度计算方位角
        /// </summary>  
        /// <returns></returns>
        public static double GetAngle(double firstLng, double firstLat, double nextLng, double nextLat)
        {
            return 0;
        }


        /// <summary>  
        /// 以位置计算增速点（中间点）为基础计算拍摄点（位置计算增速点的中间点）
        /// </summary>  
        /// <returns></returns>
        public static PointD GetMiddlePoint(double firstLng, double firstLat, double nextLng, double nextLat)
        {
            return null;
        }


        /// <summary>
        /// 判断点是否在多边形范围之内
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        public static bool IsInPolygon(PointD checkPoint, List<PointD> polygonPoints)
        {
            return true;
        }

        /// <summary>
        /// 判断kml点坐标范围是否全部在航带范围之内，有一个点不在就，返回false
        /// </summary>
        /// <param name="kmlPoints"></param>
        /// <param name="polygonPoints"></param>
        /// <returns></returns>
        public static bool KmlIsInPolygon(List<PointD> kmlPoints, List<PointD> polygonPoints)
        {
            return true;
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
            // C# requires every out parameter to be assigned before the method returns, so all
            // four points are set here on every path, each to null.
            p1 = null;
            p2 = null;
            p3 = null;
            p4 = null;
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
            // All four out points must be assigned before returning, as C# requires for out
            // parameters; each is null here, so callers must check before use.
            p1 = null;
            p2 = null;
            p3 = null;
            p4 = null;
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
            return null;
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
            return null;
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
            return null;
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
            // Both out values must be assigned before any return, so hxList is set to null and
            // hxDistance to zero ahead of the null result.
            hxList = null;
            hxDistance = 0.0;
            return null;
        }


        /// <summary>
        /// 合并字节
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte[] CopyByteWithTow(byte[] a, byte[] b)
        {
            return null;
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
            return null;
        }

        /// <summary>
        /// 调用cmd命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static string CmdByProcess(string cmd)
        {
            return null;
        }

        /// <summary>
        /// 图片编码
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            return null;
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
            return null;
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
            return null;
        }


        //取一组观测数据的中值
        private static double Median(IList<double> a, int n)
        {
            return 0;
        }

        private static LinearAlgebra.Matrix Rzh(double[] a, double[] b)
        {
            return null;
        }

        public static PhotoOpk Z2Q(LinearAlgebra.Matrix r)
        {
            return null;
        }
    }
}
