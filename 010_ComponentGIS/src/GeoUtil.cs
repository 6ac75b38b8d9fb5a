namespace Component.GIS
{
    public static class GeoUtil
    {
        /// <summary>
        /// Unset fields and default(AbsPosFormat) yield Degree, the zero member.
        /// </summary>
        public enum AbsPosFormat
        {
            Degree,
            DegMin,
            DegMinSec
        }
    }
}
