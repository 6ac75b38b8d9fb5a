namespace HostShare.UAV
{
    /// <summary>
    /// The ground station's links to its aircraft.
    /// </summary>
    public class AppLinkMgr
    {
        public static AppLinkMgr Instance { get; } = new AppLinkMgr();

        /// <summary>
        /// The links to flight controllers: the link box and the simulator.
        /// </summary>
        public FPLinkSet FPLinks { get; } = new FPLinkSet();
    }
}
