using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// User telemetry registration: the rate and the field ids whose values the aircraft sends.
    /// </summary>
    public class FCUsrTlmCfg
    {
        public uint Hz { get; set; }

        public List<uint> uobjId { get; } = new List<uint>();

        public List<string> uobjNm { get; set; }

        /// <summary>
        /// The read command that follows the id of a field with a bit mask.
        /// </summary>
        public byte cmdR { get; set; } = 1;

        public static FCUsrTlmCfg Default() => new FCUsrTlmCfg { Hz = 1 };

        public override string ToString() => $"{Hz}Hz[{string.Join(",", uobjId)}]";
    }
}
