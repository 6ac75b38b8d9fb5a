using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogView
{
    /// <summary>
    /// The column names of each telemetry record type, from a map config: one line per type,
    /// "EStd2=Roll,Pitch,Yaw", '#' starting a comment line. The set last loaded is kept beside the
    /// program (Save) and read again at the next start, so logs converted without a map config
    /// (disk logs) get the same names.
    /// </summary>
    public class LogTypeInfoSet
    {
        private static readonly string SaveFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogTypeInfo.cfg");

        private readonly Dictionary<string, string[]> _mNames = new Dictionary<string, string[]>();

        public static LogTypeInfoSet Inst { get; } = new LogTypeInfoSet(SaveFile);

        private LogTypeInfoSet(string file)
        {
            if (File.Exists(file)) Load(file);
        }

        public void Load(string mapCfg)
        {
            foreach (var line in File.ReadAllLines(mapCfg).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var i = line.IndexOf('=');
                if (i > 0) _mNames[line.Substring(0, i).Trim()] = line.Substring(i + 1).Split(',').Select(s => s.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Names for count columns of the type; a column the map does not name is V and its index.
        /// </summary>
        public string[] Names(string type, int count)
        {
            _mNames.TryGetValue(type, out var names);
            return Enumerable.Range(0, count).Select(i => names != null && i < names.Length ? names[i] : "V" + i).ToArray();
        }

        public void Save()
        {
            File.WriteAllLines(SaveFile, _mNames.Select(p => p.Key + "=" + string.Join(",", p.Value)));
        }
    }
}
