using System.Collections.Generic;

namespace HostShare.Mission
{
    /// <summary>
    /// The network settings of the aircraft kept with a project ("key=value" lines).
    /// </summary>
    public static class UavItemEx
    {
        public static string ConFigPath;

        public static Dictionary<string, string> NetWorkConfig { get; private set; }

        public static void LoadNetWorkConFigPath()
        {
            NetWorkConfig = External.ReadIni(ConFigPath);
        }
    }
}
