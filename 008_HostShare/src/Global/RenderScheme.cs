namespace HostShare.Global
{
    /// <summary>
    /// How an aircraft glyph is drawn: id and size, the characters that stand for its nose, tail
    /// and body, and its state.
    /// </summary>
    public class RenderScheme
    {
        public char VID { get; set; }
        public int VLen { get; set; } = 6;
        public int VWid { get; set; } = 6;
        public char VStare { get; set; }
        public char VAlti { get; set; }
        public string VNoseInfo { get; set; }
        public string VTailInfo { get; set; }
        public string VMark { get; set; }
        public string VLockMark { get; set; }
        public char IDAddr { get; set; }
        public char RoutesAddr { get; set; }
        public bool IsGuided { get; set; }
        public bool IsLeader { get; set; }
        public bool IsSignalLost { get; set; }
    }
}
