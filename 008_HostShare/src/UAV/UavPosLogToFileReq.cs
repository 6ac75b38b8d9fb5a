using System;
using System.Collections.Generic;
using Component.GIS;

namespace HostShare.UAV
{
    /// <summary>
    /// A position (POS) log to write: where, the positions and their start time, the flight
    /// controller version and the table file whose lines head the file.
    /// </summary>
    public class UavPosLogToFileReq
    {
        public string Path { get; set; }
        public List<AbsPos> PosGps { get; set; }
        public string Refer { get; set; }
        public DateTime PosGpsTime { get; set; }
        public string TblFile { get; set; }
    }
}
