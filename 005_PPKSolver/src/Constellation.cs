using System.Runtime.Serialization;

namespace PPKSolver
{
    /// <summary>The satellite systems used in the solve.</summary>
    [DataContract]
    public class Constellation
    {
        /// <summary>One position per system, its digit when used and "S" when not: 0 GPS, 1 BDS, 2 GLONASS ("0S2" = GPS + GLONASS).</summary>
        [DataMember]
        public string ATable { get; set; } = "012";
    }
}
