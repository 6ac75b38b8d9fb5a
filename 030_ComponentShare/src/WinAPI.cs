/*
 * Reads the display name of the active Windows power scheme through powrprof.dll: the scheme GUID
 * is fetched first, its friendly name is read in two calls (size, then text), and the GUID's
 * memory is released whatever the outcome.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Component.Share
{
    /// <summary>
    /// Windows 系统调用
    /// </summary>
    public static class WinAPI
    {
        [DllImport("powrprof.dll")]
        private static extern uint PowerGetActiveScheme(IntPtr userRootPowerKey, out IntPtr activePolicyGuid);

        [DllImport("powrprof.dll")]
        private static extern uint PowerReadFriendlyName(IntPtr rootPowerKey, IntPtr schemeGuid, IntPtr subGroupOfPowerSettingsGuid,
            IntPtr powerSettingGuid, byte[] buffer, ref uint bufferSize);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// 当前电源计划的名称（系统语言的名称，如“节能”“平衡”“高性能”）
        /// </summary>
        public static string GetPowerSchemeName()
        {
            if (PowerGetActiveScheme(IntPtr.Zero, out IntPtr scheme) != 0)
                return null;
            try
            {
                uint size = 0;
                // A first call with a null buffer only fills size with the byte count the name
                // needs.
                PowerReadFriendlyName(IntPtr.Zero, scheme, IntPtr.Zero, IntPtr.Zero, null, ref size);
                var buffer = new byte[size];
                if (PowerReadFriendlyName(IntPtr.Zero, scheme, IntPtr.Zero, IntPtr.Zero, buffer, ref size) != 0)
                    return null;
                // The name comes back as UTF-16 with a terminating null, which TrimEnd drops.
                return Encoding.Unicode.GetString(buffer, 0, (int)size).TrimEnd('\0');
            }
            finally
            {
                // PowerGetActiveScheme allocated the GUID, so it is freed here even when reading
                // the name fails.
                LocalFree(scheme);
            }
        }
    }
}
