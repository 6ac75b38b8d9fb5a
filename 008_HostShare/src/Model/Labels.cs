using System;
using System.IO;

namespace HostShare.Model
{
    public static class Labels
    {
        /// <summary>
        /// A new random key: kind (0 to 9) as its first character, then 15 hex digits.
        /// </summary>
        public static LabelKey RandomKey(int kind)
        {
            return new LabelKey($"{kind % 10}{Guid.NewGuid():N}".Substring(0, 16));
        }

        /// <summary>
        /// The direction of a camera from the name of its photo file or folder: 前/上 qian,
        /// 后/下 hou, 左 zuo, 右 you, anything else zheng.
        /// </summary>
        public static string CameraPhotoDir(string filePath)
        {
            var name = Path.GetFileName(Path.GetDirectoryName(filePath) ?? "") + Path.GetFileName(filePath);
            if (name.Contains("前") || name.Contains("上")) return "qian";
            if (name.Contains("后") || name.Contains("下")) return "hou";
            if (name.Contains("左")) return "zuo";
            if (name.Contains("右")) return "you";
            return "zheng";
        }
    }
}
