namespace PPKSolver
{
    /// <summary>Decoding of the GNSS files (see PPKHelper.LoadData).</summary>
    public static class GnssExecutor
    {
        /// <summary>File-dialog filter of the files the decoder reads: RINEX observations.</summary>
        public const string rnxFilter = "RINEX观测文件|*.??o;*.obs;*.rnx|所有文件|*.*";
    }
}
