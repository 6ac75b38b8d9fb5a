using Component.UAV;

namespace HostShare.UAV
{
    /// <summary>
    /// A flight log to write: where, the log's descriptor, the flight controller version and the
    /// table file whose lines head the file.
    /// </summary>
    public class UavBinLogToFileReq
    {
        public string Path { get; set; }
        public LogMeta FileDescV4 { get; set; }
        public string Refer { get; set; }
        public string TblFile { get; set; }
    }
}
