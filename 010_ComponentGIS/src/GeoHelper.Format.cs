namespace Component.GIS
{
    public static partial class GeoHelper
    {
        /// <summary>
        /// "latitude, longitude" in the given AbsPosFormat (0 degrees with the hemisphere letter).
        /// </summary>
        public static string FormatLatLng(double lat, double lng, int format)
        {
            var fmt = (GeoUtil.AbsPosFormat)format;
            return $"{GeoUtil.ToDegree(lat, fmt, false)}, {GeoUtil.ToDegree(lng, fmt, true)}";
        }
    }
}
