using System.Collections.Generic;

namespace HostShare.Global
{
    /// <summary>
    /// What each aircraft marker is drawn from, by marker name.
    /// </summary>
    public class GMapMarkUAVBinder
    {
        public static GMapMarkUAVBinder Instance { get; } = new GMapMarkUAVBinder();

        private readonly Dictionary<object, UAVBinding> _mBindings = new Dictionary<object, UAVBinding>();

        /// <summary>
        /// The binding of the marker, made empty on first use.
        /// </summary>
        public UAVBinding this[object markerName]
        {
            get
            {
                lock (_mBindings)
                {
                    if (!_mBindings.TryGetValue(markerName, out var binding))
                        _mBindings[markerName] = binding = new UAVBinding();
                    return binding;
                }
            }
        }

        public class UAVBinding
        {
            /// <summary>
            /// The admin of the aircraft's marks, or whatever else the marker is drawn from.
            /// </summary>
            public object Source { get; set; }
        }
    }
}
