using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RTKBase
{
    /// <summary>State shared by the window and the relay, and the ini settings ("[section]" and "key=value" lines).</summary>
    public static class GlobalUtil
    {
        /// <summary>The aircraft's last RTK state record (byte 9: fix quality, 4 fixed, 5 float); null before the first.</summary>
        public static byte[] RTKData { get; set; }

        /// <summary>Observation and ephemeris messages held for the base; emptied on disconnect.</summary>
        public static List<byte[]> ObsList { get; } = new List<byte[]>();

        public static List<byte[]> EphList { get; } = new List<byte[]>();

        /// <summary>Sets the key in the section of the ini file, creating file, folder and section as needed.</summary>
        public static void WriteIni(string section, string key, string value, string path)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            var start = lines.IndexOf($"[{section}]");
            if (start < 0)
            {
                lines.Add($"[{section}]");
                start = lines.Count - 1;
            }
            var end = lines.FindIndex(start + 1, l => l.StartsWith("["));
            if (end < 0)
                end = lines.Count;
            var at = lines.FindIndex(start + 1, end - start - 1, l => l.Split('=')[0].Trim() == key);
            if (at < 0)
                lines.Insert(end, $"{key}={value}");
            else
                lines[at] = $"{key}={value}";
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllLines(path, lines);
        }

        /// <summary>The key's value in the section of the ini file, def when there is none.</summary>
        public static string ReadIni(string section, string key, string def, string path)
        {
            if (!File.Exists(path))
                return def;
            var inSection = false;
            foreach (var line in File.ReadAllLines(path))
            {
                if (line.StartsWith("["))
                    inSection = line == $"[{section}]";
                else if (inSection && line.Split('=')[0].Trim() == key)
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return def;
        }
    }
}
