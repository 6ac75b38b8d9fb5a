using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CCIndex.Tools
{
    /// <summary>
    /// The camera library: the cameras the user has set up, kept in CameraSetting.json in the
    /// program's folder, and the camera models to start a new one from.
    /// </summary>
    public class DaFile
    {
        private static readonly Lazy<DaFile> Lazy = new Lazy<DaFile>(() => new DaFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CameraSetting.json")));

        private readonly string _mFile;

        public DaFile(string file)
        {
            _mFile = file;
            AllCameraSetting = File.Exists(file)
                ? JsonConvert.DeserializeObject<List<CameraSetting>>(File.ReadAllText(file)) ?? new List<CameraSetting>()
                : new List<CameraSetting>();
        }

        public static DaFile Instance => Lazy.Value;

        public List<CameraSetting> AllCameraSetting { get; }

        /// <summary>
        /// The camera model presets.
        /// </summary>
        public List<CameraSetting> GetCameraModels()
        {
            CameraSettingCfg.Load();
            return CameraSettingCfg.CameraList;
        }

        public void Save()
        {
            File.WriteAllText(_mFile, JsonConvert.SerializeObject(AllCameraSetting, Formatting.Indented));
        }
    }
}
