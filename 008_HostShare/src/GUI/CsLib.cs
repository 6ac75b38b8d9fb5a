/*
 * Builds the local machine code as a bracketed prefix, such as "[code] ".
 */
using HostShare.Service;

namespace HostShare.GUI
{
    public static class CsLib
    {
        /// <summary>
        /// 本机机器码标记，显示在到期时间前
        /// </summary>
        public static string MacSign => $"[{Security.HardCode}] ";
    }
}
