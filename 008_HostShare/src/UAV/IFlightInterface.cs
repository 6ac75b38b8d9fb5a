namespace HostShare.UAV
{
    /// <summary>
    /// A planner that follows the guide commands given to the aircraft.
    /// </summary>
    public interface IFlightInterface
    {
        /// <summary>
        /// Takes the guide target (degree, m); the planner may adjust it.
        /// </summary>
        void PlaneDoGuide(ref GuideReq req);
    }
}
