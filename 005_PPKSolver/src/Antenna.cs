using System.Collections.Generic;

namespace PPKSolver
{
    /// <summary>An antenna type with its phase-centre values per frequency.</summary>
    public class Antenna
    {
        public Dictionary<FreqID, AntennaHue> AntHue { get; } = new Dictionary<FreqID, AntennaHue>();
    }
}
