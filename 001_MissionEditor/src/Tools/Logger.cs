using System.IO;
using log4net;
using log4net.Config;

namespace MissionEditor.Tools
{
    /// <summary>
    /// Sets up log4net: from a config file when there is one, else to the console.
    /// </summary>
    public static class Logger
    {
        public static void InitLog4Net(string configFile)
        {
            if (File.Exists(configFile)) XmlConfigurator.Configure(new FileInfo(configFile));
        }

        public static void Init()
        {
            if (!LogManager.GetRepository().Configured) BasicConfigurator.Configure();
        }
    }
}
