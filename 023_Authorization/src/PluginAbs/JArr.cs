using System.IO;
using Newtonsoft.Json.Linq;

namespace PluginAbs
{
    public static class JArr
    {
        /// <summary>
        /// The items of the JSON array in the file.
        /// </summary>
        public static JArray GetJson(string path) => JArray.Parse(File.ReadAllText(path));
    }
}
