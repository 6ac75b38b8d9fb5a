namespace Component.GIS
{
    public static class Mgrs
    {
        /// <summary>Grid position of pos in its own UTM zone (negative zone south of the equator).</summary>
        public static UTMPos FromPos(AbsPos pos)
        {
            return UTMPos.ToUTM(pos, UTMPos.GetZone(pos));
        }
    }
}
