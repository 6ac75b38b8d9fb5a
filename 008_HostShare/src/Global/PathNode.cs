using System.Collections.Generic;

namespace HostShare.Global
{
    /// <summary>
    /// One record of the flight path: its values by name, such as "加速度.偏航".
    /// </summary>
    public class PathNode
    {
        public Dictionary<string, double> Props { get; } = new Dictionary<string, double>();

        /// <summary>
        /// The named value, 0 when the record has none.
        /// </summary>
        public double nProp(string name) => Props.TryGetValue(name, out var v) ? v : 0;
    }
}
