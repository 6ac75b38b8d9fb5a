using System.Configuration;

namespace Component.Share
{
    /// <summary>
    /// Reads the program's settings from its configuration file (appSettings).
    /// </summary>
    internal class Utility
    {
        public static readonly Utility Instance = new Utility();

        public string GetConfig(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
