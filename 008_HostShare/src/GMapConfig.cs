/*
 * Stores the map's centre and zoom as JSON beside the program. Config reads the file once, on
 * first use; without a file it starts at 0,0 with zoom 12.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace HostShare
{
    /// <summary>
    /// 地图配置：中心与缩放，保存为程序目录下的 GMapConfig.json
    /// </summary>
    public class GMapConfig
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GMapConfig.json");

        public static GMapConfig Config { get; } = File.Exists(FilePath) ? JsonConvert.DeserializeObject<GMapConfig>(File.ReadAllText(FilePath)) : new GMapConfig();

        public double Lat { get; set; }
        public double Lng { get; set; }
        public double Zoom { get; set; } = 12;

        public void Save()
        {
            // Writes indented JSON over the whole file; values absent from a file keep their
            // defaults when it is read.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
