using System.IO;
using System.Linq;
using System.Reflection;

namespace BelreVo.Init
{
    /// <summary>
    /// Loads components: the list file names one assembly a line (relative to the list's folder;
    /// empty lines and lines starting with '#' are skipped).
    /// </summary>
    public static class Init
    {
        public static void Load(string listFile)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(listFile));
            foreach (var line in File.ReadAllLines(listFile).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                Assembly.LoadFrom(Path.Combine(dir, line));
        }
    }
}
