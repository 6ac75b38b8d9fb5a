namespace PPKSolver
{
    /// <summary>A solved baseline: the base station it was solved from.</summary>
    public class PosRoveVec
    {
        /// <summary>The base position, ECEF X/Y/Z in metres.</summary>
        public double[] BasePos;
    }
}
