using System.Data;
using Component.UObj;

namespace LogView
{
    /// <summary>
    /// The log last loaded from the log database: its position table and the aircraft type its
    /// work status names.
    /// </summary>
    public class CachedServer
    {
        public static CachedServer Inst { get; } = new CachedServer();

        public DataTable CachedDt { get; set; }

        public UAVTYPE UavType { get; set; }
    }
}
