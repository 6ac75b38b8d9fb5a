namespace PPKSolver
{
    /// <summary>Carrier frequency of an antenna's phase-centre values.</summary>
    public enum FreqID
    {
        L1,
        L2
    }
}
