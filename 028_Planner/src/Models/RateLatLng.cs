namespace Planner.Models
{
    /// <summary>
    /// A pair of values along latitude and longitude: lengths (m) of a step, or the scale that
    /// turns them into another length.
    /// </summary>
    public struct RateLatLng
    {
        public double latRate;
        public double lngRate;

        /// <summary> The scale from each length to d. </summary>
        public static RateLatLng operator /(double d, RateLatLng length) => new RateLatLng { latRate = d / length.latRate, lngRate = d / length.lngRate };
    }
}
