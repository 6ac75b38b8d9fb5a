/*
 * Gives the program folder without its trailing separators: "…\Gcs\" becomes "…\Gcs".
 */
using System;

namespace HostShare.GUI
{
    public static class Helper
    {
        /// <summary>
        /// 地面站程序所在目录（不带结尾分隔符）
        /// </summary>
        public static string GetGcsRootPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }
    }
}
