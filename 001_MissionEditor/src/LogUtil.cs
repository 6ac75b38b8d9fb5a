using log4net;

namespace MissionEditor
{
    /// <summary>
    /// The editor's log (log4net, configured by Tools.Logger).
    /// </summary>
    public static class LogUtil
    {
        public static readonly ILog Log = LogManager.GetLogger("MissionEditor");
    }
}
