namespace QUADATIA.CoordLib
{
    // 外扩与滑动模型的取值只由参数文件中的整数给出
    public enum ROWDELTAMODEL { }

    public enum STABLEMODE { }

    public enum AREAPOINTMODE { }

    public enum GLIDEMODEL { }

    /// <summary>
    /// 外扩与滑动设置
    /// </summary>
    public struct ExpandMethodPars
    {
        public ROWDELTAMODEL rowdelta;
        public STABLEMODE modelstable;
        public AREAPOINTMODE modelarea;
        public GLIDEMODEL glidearea;
        public GLIDEMODEL glidepoint;
        public GLIDEMODEL glidestation;
        public GLIDEMODEL glidechucks;
        public GLIDEMODEL glidesite;
        public GLIDEMODEL glidegrid;
        public GLIDEMODEL glidedeltaxy;

        /// <summary>
        /// Equals on a struct compares every field, so two settings are equal only when all ten
        /// modes match.
        /// </summary>
        public static bool operator ==(ExpandMethodPars par1, ExpandMethodPars par2)
        {
            return par1.Equals(par2);
        }

        public static bool operator !=(ExpandMethodPars par1, ExpandMethodPars par2)
        {
            return !par1.Equals(par2);
        }
    }
}
