using System;
using System.IO;
using System.Linq;

namespace PPKSolver
{
    /// <summary>The baseline-solve options, kept as "key=value" lines in PPKOption.ini beside the program.</summary>
    public static class ConfigIniCtrl
    {
        internal static string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PPKOption.ini");

        /// <summary>解算方式: 4 伪距, 5 载波, 6 伪距+载波.</summary>
        public static int PpkSys { get; set; } = 6;

        /// <summary>解算类型: 0 前向, 1 后向, 2 双向.</summary>
        public static int PpkType { get; set; } = 2;

        /// <summary>Loads the options from the file; missing keys keep their values.</summary>
        public static void SetData()
        {
            if (!File.Exists(FilePath))
                return;
            var values = File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            if (values.TryGetValue(nameof(PpkSys), out var sys)) PpkSys = int.Parse(sys);
            if (values.TryGetValue(nameof(PpkType), out var type)) PpkType = int.Parse(type);
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, new[] { $"{nameof(PpkSys)}={PpkSys}", $"{nameof(PpkType)}={PpkType}" });
        }
    }
}
