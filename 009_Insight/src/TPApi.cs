using HostShare.UAV;

namespace Insight
{
    /// <summary>
    /// The inspector's links to the aircraft when it runs on its own.
    /// </summary>
    internal static class TPApi
    {
        /// <summary>
        /// Closes the links of the fleet App_OnStartup opened.
        /// </summary>
        public static void Close() => UAVAdmin.DeInit(false);
    }
}
