using System;
using System.IO;

namespace PPKSolver
{
    /// <summary>Where the program keeps its files.</summary>
    public class PPKConfig
    {
        public static PPKConfig Instance { get; } = new PPKConfig();

        /// <summary>The antenna presets (XML), beside the program.</summary>
        public string AntSettingPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AntSetting.xml");
    }
}
