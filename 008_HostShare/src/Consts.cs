namespace HostShare
{
    public static class Consts
    {
        /// <summary>
        /// Smallest change of a latitude or longitude (degrees, about 1 cm) that counts as a move.
        /// </summary>
        public const double C_EPS = 1e-7;

        /// <summary>
        /// Drawing order on the map: what a tool shows lies above the routes.
        /// </summary>
        public const int ZINDEX_ROUTE = 100;
        public const int ZINDEX_TOOL = 1000;

        /// <summary>
        /// Work type of a free line whose added points need no strip width.
        /// </summary>
        public const string WTKK = "WTKK";
    }
}
