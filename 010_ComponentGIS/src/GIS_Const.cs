namespace Component.GIS
{
    /// <summary>
    /// Units of the positions sent to the aircraft: latitude and longitude in 1e-7 degree, distances
    /// in the length of such a latitude step and altitudes in 0.1 m steps.
    /// </summary>
    public static class GIS_Const
    {
        /// <summary>Degrees of latitude in one unit.</summary>
        public const double UNITS_PER_DEGREE_LAT = 1e-7;

        /// <summary>Degrees of longitude in one unit.</summary>
        public const double UNITS_PER_DEGREE_LNG = 1e-7;

        /// <summary>Metres in one latitude unit (one degree of latitude is about 111319.49 m).</summary>
        public const double METERS_PER_UNIT_LAT = 111319.49 * UNITS_PER_DEGREE_LAT;

        /// <summary>Metres in one altitude unit.</summary>
        public const double METERS_PER_UNIT_ALT = 0.1;
    }
}
