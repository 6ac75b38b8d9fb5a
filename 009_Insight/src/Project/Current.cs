using Component.UAV;
using HostShare.UAV;

namespace Insight.Project
{
    /// <summary>
    /// What the inspector works on: the host's current aircraft.
    /// </summary>
    internal static class Current
    {
        public static UAVItem Project => UAVAdmin.CurUav;
    }
}
