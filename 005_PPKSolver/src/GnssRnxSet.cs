namespace PPKSolver
{
    /// <summary>RINEX settings of the solver.</summary>
    public static class GnssRnxSet
    {
        /// <summary>The systems the solver handles, as bits: GPS 0x01, SBAS 0x02, GLONASS 0x04, Galileo 0x08, QZSS 0x10, BDS 0x20.</summary>
        private const int SysAll = 0x3F;

        /// <summary>The systems of the mask that the solver handles; 253 (all but SBAS) gives 0x3D.</summary>
        public static int GetGnsSystem(int mask)
        {
            return mask & SysAll;
        }
    }
}
