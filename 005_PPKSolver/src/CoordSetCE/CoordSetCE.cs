namespace QUADATIA.CoordSetCE
{
    /// <summary>Coordinate-setting calculations.</summary>
    public static class CoordSetCE
    {
        /// <summary>
        /// Height of the antenna phase centre: the ground height plus the centre's height over the ground,
        /// which is the centre-to-ground height when one is given, else the measured height plus the
        /// antenna offset and the extra offset.
        /// </summary>
        public static double CalcAntPara(double measH, double realH, double ant, double offset, double toHeight)
        {
            return realH + (toHeight > 0 ? toHeight : measH + ant + offset);
        }
    }
}
