/*
 * Reads the host settings once, on first use of Data, from HostCfg.json beside the program;
 * without the file, default data is used. The instance methods read that shared data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HostShare.GUI
{
    /// <summary>
    /// 桌面基站配置：用户、到期时间、飞机和固件记录，保存在程序目录下的 HostCfg.json
    /// </summary>
    public class HostCfg
    {
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostCfg.json");

        /// <summary>
        /// Data is a single static object, so every HostCfg instance shares it and sees its
        /// changes.
        /// </summary>
        public static HostCfgData Data { get; } = File.Exists(FilePath) ? JsonConvert.DeserializeObject<HostCfgData>(File.ReadAllText(FilePath)) : new HostCfgData();

        public static HostCfg Instance { get; } = new HostCfg();

        public class HostCfgData
        {
            public string UserName { get; set; }
            public DateTime DueTime { get; set; }
            /// <summary>
            /// 每架飞机（按SN）的记录，如 buildVerUpdate
            /// </summary>
            public Dictionary<string, JObject> UavDict { get; set; } = new Dictionary<string, JObject>();
            /// <summary>
            /// 固件记录：buildVer、buildTime（UTC毫秒）
            /// </summary>
            public DataTable Firmware { get; set; } = new DataTable { Columns = { { "buildVer", typeof(int) }, { "buildTime", typeof(long) } } };
        }

        public string GetGcsVer()
        {
            return Assembly.GetEntryAssembly()?.GetName().Version.ToString();
        }

        public DateTime GetGcsDueTime()
        {
            return Data.DueTime;
        }

        public DataTable GetFirmware()
        {
            // Returns the shared table itself, so rows added by a caller belong to Data.
            return Data.Firmware;
        }
    }
}
