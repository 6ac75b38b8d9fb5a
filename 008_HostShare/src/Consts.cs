namespace HostShare
{
    public static class Consts
    {
        /// <summary>
        /// Smallest change of a latitude or longitude (degrees, about 1 cm) that counts as a move.
        /// </summary>
        public const double C_EPS = 1e-7;
    }
}
