/*
 * Keeps the host's settings in one private Settings object, loaded from the JSON file once when
 * the class is first used and written back only by Save. The static properties read and write that
 * object directly, so changes stay in memory until Save is called.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace HostShare.Service
{
    /// <summary>
    /// The host's own settings, kept as JSON in HostShare.json beside the program.
    /// </summary>
    public static class ConfigurationManager
    {
        /// <summary>
        /// BaseDirectory is the program's folder, so the file does not depend on the working
        /// directory.
        /// </summary>
        private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostShare.json");
        /// <summary>
        /// A missing file gives the defaults of Settings; fields absent from an existing file keep
        /// their initializer values, since Json.NET sets only the members it finds.
        /// </summary>
        private static readonly Settings _mData = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Settings>(File.ReadAllText(FilePath)) : new Settings();

        private class Settings
        {
            public string Verify = "";
            public bool Voice = true;
            public string CloudServer = "127.0.0.1";
            public string DevLinkIP = "";
            public string SimuLinkIP = "";
            public string PosDataTbl = "";
            public string BinLogTbl = "";
        }

        /// <summary>
        /// 本机授权码（Security.Verify 校验）
        /// </summary>
        public static string Verify { get => _mData.Verify; set => _mData.Verify = value; }

        /// <summary>
        /// 是否启用语音
        /// </summary>
        public static bool Voice { get => _mData.Voice; set => _mData.Voice = value; }

        /// <summary>
        /// 云服务器地址，未设置时为本机
        /// </summary>
        public static string CloudServer { get => _mData.CloudServer; set => _mData.CloudServer = value; }

        /// <summary>
        /// 数传盒、模拟器的通讯描述
        /// </summary>
        public static string DevLinkIP { get => _mData.DevLinkIP; set => _mData.DevLinkIP = value; }
        public static string SimuLinkIP { get => _mData.SimuLinkIP; set => _mData.SimuLinkIP = value; }

        /// <summary>
        /// 下载的POS日志、飞行日志开头写入的表头文件
        /// </summary>
        public static string PosDataTbl { get => _mData.PosDataTbl; set => _mData.PosDataTbl = value; }
        public static string BinLogTbl { get => _mData.BinLogTbl; set => _mData.BinLogTbl = value; }

        public static void Save()
        {
            // Overwrites the whole file with every field, indented.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_mData, Formatting.Indented));
        }
    }
}
