/*
 * Reads the embedded cursor into a byte array on each access, so every read of SelArrow opens the
 * resource stream again and returns a new array.
 */
using System.IO;

namespace HostShare.Properties
{
    /// <summary>
    /// The assembly's embedded resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 选择箭头光标（.cur 文件数据）
        /// </summary>
        internal static byte[] SelArrow
        {
            get
            {
                // The name must match the embedded file's manifest name; GetManifestResourceStream
                // returns null for an unknown name.
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("HostShare.Properties.SelArrow.cur"))
                using (var mem = new MemoryStream())
                {
                    stream.CopyTo(mem);
                    return mem.ToArray();
                }
            }
        }
    }
}
