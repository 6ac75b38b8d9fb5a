/*
 * Reads hardware and operating-system details once, through WMI queries run in the constructor,
 * and exposes them as read-only strings. Each query uses its own searcher, which is disposed right
 * after use. GetValue runs a searcher's query and reads one property from the first result. The
 * properties are a snapshot taken at construction and never refresh.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Management;

namespace HostShare.Service {
    /// <summary>
    /// 计算机系统信息类。此类型可用于获取计算机的CPU，内存频率，显卡等系统信息
    /// </summary>
    public class SysInfo {
        private readonly string _cpuName;
        private readonly string _memory;
        private readonly string _videoName;
        private readonly string _osName;
        private readonly string _osBit;
        private readonly string _servicePack;

        /// <summary>
        /// cpu名称
        /// </summary>
        public string CpuName { get => _cpuName; }
        /// <summary>
        /// 内存容量（GB）
        /// </summary>
        public string Memory {
            get {                
                return _memory;
            }
        }
        /// <summary>
        /// 显存名称
        /// </summary>
        public string VideoName { get => _videoName; }
        /// <summary>
        /// 操作系统名称
        /// </summary>
        public string OsName { get => _osName; }
        /// <summary>
        /// 操作系统位数
        /// </summary>
        public string OsBit { get => _osBit; }
        /// <summary>
        /// 操作系统补丁显示
        /// </summary>
        public string ServicePack { get => _servicePack; }

        /// <summary>
        /// The processor and video queries read only the first object WMI returns; the memory
        /// capacity is the sum over all memory modules.
        /// </summary>
        public SysInfo() {
            using (var cpuSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor"))
                _cpuName = (string)GetValue(cpuSearcher, "Name");

            using (var memorySearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory"))
                _memory = Math.Round(memorySearcher.Get().Cast<ManagementObject>().Sum(m => Convert.ToInt64(m["Capacity"])) / 1024.0 / 1024 / 1024, 2).ToString(CultureInfo.InvariantCulture);

            using (var videoSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController"))
                _videoName = (string)GetValue(videoSearcher, "Name");

            using (var osSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem")) {
                // Reads the first result directly, so an empty result throws here.
                _osName = (string)osSearcher.Get().Cast<ManagementObject>().ElementAt(0)["Caption"];
                // Keeps the first two characters of OSArchitecture, so "64-bit" becomes "64".
                _osBit = ((string)GetValue(osSearcher, "OSArchitecture")).Substring(0, 2);
                // Each GetValue call reruns the OS query. A major version of 0 and a minor version
                // of 0 produce "0.0".
                _servicePack = (ushort)GetValue(osSearcher, "ServicePackMajorVersion", true) + "." + (ushort)GetValue(osSearcher, "ServicePackMinorVersion", true);
            }
        }

        /// <summary>
        /// 获取XX信息属性值
        /// </summary>
        /// <param name="searcher">查询器</param>
        /// <param name="name">XX信息名称</param>
        /// <param name="isInt">是否按整数返回</param>
        /// <returns></returns>
        private static object GetValue(object searcher, object name, bool isInt = false) {
            // Get() executes the query again on every call, and ElementAt(0) throws if the query
            // returns nothing.
            var mc = ((ManagementObjectSearcher)searcher).Get().Cast<ManagementObject>().ElementAt(0);
            // With isInt, the property must hold a boxed ushort, or the unboxing cast throws
            // InvalidCastException.
            if (isInt)
                return (ushort)mc[(string)name];
            else
                return mc[(string)name];
        }
    }
}
