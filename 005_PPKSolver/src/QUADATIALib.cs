using System;
using System.Runtime.InteropServices;

namespace PPKSolver
{
    /// <summary>
    /// Native entry points use the Cdecl convention. nint is a pointer-sized integer for native
    /// handles. CharSet.Unicode governs only string and char marshaling and leaves the byte[]
    /// buffers as raw bytes, so the caller chooses their encoding and size.
    /// </summary>
    public static class QUADATIALib
    {
        /// <summary>
        /// 组件解码
        /// </summary>
        /// <param name="gnsptr">数据指针</param>
        /// <param name="exebyte">可执行文件名</param>
        /// <param name="rectype">接收机名</param>
        /// <param name="anttype">天线类型</param>
        /// <param name="baseCoorXYZ">基站空间直角坐标</param>
        [DllImport("libALgnsdec_cbb.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int decodeGns(nint gnsptr, byte[] exebyte, byte[] rectype, byte[] anttype, double[] baseCoorXYZ);

        /// <summary>
        /// 获取观测文件星历文件名
        /// </summary>
        /// <param name="gnsptr">数据指针</param>
        /// <param name="obyte">输出的OBS文件路径</param>
        /// <param name="nbyte">输出的BRDC文件路径</param>
        /// <param name="gbyte">输出的GPS星历文件路径</param>
        /// <param name="ver">获取到的OBS版本（参考值2.2 3.01）</param>
        [DllImport("libALgnsdec_cbb.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void getObsNavFilePath(nint gnsptr, byte[] obyte, byte[] nbyte, byte[] gbyte, double ver);

        /// <summary>
        /// 初始化该库dll文件
        /// </summary>
        /// <returns>初始化result</returns>
        [DllImport("libALppkprocess_cbb.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetProcedure();

        /// <summary>
        /// 伪距双频单点平滑
        /// </summary>
        /// <param name="baseoptr">基准站rinex.obs文件指针</param>
        /// <param name="basenptr">基准站星历文件指针</param>
        /// <param name="pos">结算结果</param>
        [DllImport("libALppkprocess_cbb.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SPPSmooth(nint baseoptr, nint basenptr, int num, double[] pos);
        /// <summary>
        /// 基线解算
        /// </summary>
        /// <param name="baseoptr">基准站rinex.obs文件指针</param>
        /// <param name="basenptr">基准站星历文件指针</param>
        /// <param name="roveoptr">流动站rinex.obs文件指针</param>
        /// <param name="rovenptr">流动站星历文件指针</param>
        /// <param name="outptr">结果输出路径</param>
        /// <param name="basepos">基站坐标</param>
        /// <param name="elethres">基线解算高度角门槛</param>
        /// <param name="snrthres">基线解算信噪比门槛</param>
        /// <param name="ppksys">基线解算方式 4：伪距 5：载波 6：伪距+载波</param>
        /// <param name="ppktype">基线解算类型 0:前向 1:后向 2:双向</param>
        /// <param name="startep">解算起始位置 流动站时间</param>
        /// <param name="endep">解算终止位置 流动站时间</param>
        /// <returns></returns>
        [DllImport("libALppkprocess_cbb.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RelPOSProcess(nint baseoptr, nint basenptr, nint roveoptr, nint rovenptr, 
            nint outptr, double[] basepos, double elethres, double snrthres, int ppksys, int ppktype, double[] startep, double[] endep);
    }
}
