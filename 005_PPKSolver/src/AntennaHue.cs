namespace PPKSolver
{
    /// <summary>An antenna's phase-centre values on one frequency.</summary>
    public class AntennaHue
    {
        public FreqID FreqID;

        /// <summary>The two offsets of the frequency (AntSettingItem.L1 or L2).</summary>
        public double[] Offset;
    }
}
