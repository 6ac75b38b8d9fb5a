using System;
using System.Collections.Generic;
using System.Linq;
using Component.Comm;

namespace HostShare.UAV
{
    /// <summary>
    /// A link to a flight controller, named by its Comm descriptor.
    /// </summary>
    public class FPLink
    {
        public FPLink(string desc)
        {
            Desc = desc;
        }

        public string Desc { get; }

        /// <summary>
        /// The first of the descriptors whose adapter can be made and opened (it is closed again);
        /// empty descriptors are skipped, and null is returned when none opens.
        /// </summary>
        public static FPLink Find(List<string> descs)
        {
            foreach (var desc in descs.Where(d => !string.IsNullOrEmpty(d)))
            {
                try
                {
                    var adapter = CommFactory.Create(desc);
                    if (adapter == null || !adapter.Open())
                        continue;
                    adapter.Close();
                    return new FPLink(desc);
                }
                catch (Exception)
                {
                    // A descriptor that cannot be made or opened is passed over.
                }
            }
            return null;
        }
    }
}
