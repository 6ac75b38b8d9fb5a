using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Component.GIS;
using Component.Transact;
using Component.UAV;

namespace HostShare.UAV
{
    /// <summary>
    /// What a log download gives the log files. The link reads a log's descriptor, not its
    /// contents, so the positions are the track the station received from the drone.
    /// </summary>
    public static class TransactGetLogDataExt
    {
        public static List<AbsPos> GetPosDat(this TransactGetLogData trans)
        {
            return trans.AttachUav.UAVSts.OriPos.ToList();
        }

        /// <summary>
        /// Start time of the log, from its name (yyMMdd_HHmmss_fileNum); MinValue for another name.
        /// </summary>
        public static DateTime GetPosDatTime(this TransactGetLogData trans)
        {
            var name = GetBinLogDat(trans).Name ?? "";
            return DateTime.TryParseExact(string.Join("_", name.Split('_').Take(2)), "yyMMdd_HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                ? time : DateTime.MinValue;
        }

        /// <summary>
        /// The log's descriptor as the aircraft reported it.
        /// </summary>
        public static LogMeta GetBinLogDat(this TransactGetLogData trans)
        {
            return LogPool.GetLogMeta(trans.Meta);
        }
    }
}
