using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The board's configuration file (JSON, Calibrator.json beside the program) and its values.
    /// Save writes each property of the given object as an entry, replacing the entry of that name.
    /// </summary>
    public static class ConfigPath
    {
        private static CalibConfig _mConfig;

        public static string FileName { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calibrator.json");

        public static CalibConfig Config => _mConfig ?? (_mConfig = new CalibConfig(Load()));

        public static Task Save(object values) => Task.Run(() =>
        {
            lock (FileName)
            {
                var json = Load();
                foreach (var prop in JObject.FromObject(values).Properties()) json[prop.Name] = prop.Value;
                File.WriteAllText(FileName, json.ToString());
            }
        });

        private static JObject Load() => File.Exists(FileName) ? JObject.Parse(File.ReadAllText(FileName)) : new JObject();
    }
}
