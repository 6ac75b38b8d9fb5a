/*
 * Holds the host's aircraft list. It is loaded once from HostConfig.json beside the program into
 * the static Config and written back by Save, together with checks for names and connection
 * settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using Newtonsoft.Json;

namespace HostShare
{
    /// <summary>
    /// 宿主配置：无人机列表，保存为程序目录下的 HostConfig.json
    /// </summary>
    public class HostConfig
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostConfig.json");

        /// <summary>
        /// Read once, on first use of the type; a missing file gives an empty config.
        /// </summary>
        public static HostConfig Config { get; } = File.Exists(FilePath) ? JsonConvert.DeserializeObject<HostConfig>(File.ReadAllText(FilePath)) : new HostConfig();

        public List<UAVConfig> UAVs { get; set; } = new List<UAVConfig>();

        public void Save()
        {
            // Replaces the whole file with indented JSON of this instance.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        /// <summary>
        /// 名称不为空且不全是空格
        /// </summary>
        public static bool CfgNameCheckAllSpace(string name)
        {
            return !string.IsNullOrWhiteSpace(name);
        }

        /// <summary>
        /// 通讯方式（如 "COM3:115200:NONE:8:1:NONE:DTR"）的串口存在
        /// </summary>
        public static bool ComConfigExists(string connName)
        {
            // Only the text before the first colon is compared with the present port names, so
            // "COM3:115200:…" checks COM3; null gives false.
            return connName != null && SerialPort.GetPortNames().Contains(connName.Split(':')[0]);
        }

        public static bool UavNameExists(string name)
        {
            // An exact, case-sensitive match against the loaded Config.
            return Config.UAVs.Any(u => u.Name == name);
        }
    }
}
