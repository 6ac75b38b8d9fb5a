using Component.GIS;

namespace Component.TPLinkNS
{
    /// <summary>
    /// EStd1, position: lat, lng (degree), alt (m).
    /// </summary>
    public static class StdTlm1
    {
        public static AbsPos Parse(TlmRcrd rcrd)
        {
            var v = StdTlmDef.Numbers(rcrd);
            return new AbsPos(v[1], v[0], v[2]);
        }
    }
}
