namespace HostShare.UAV
{
    /// <summary>
    /// The flight controller of the current drone.
    /// </summary>
    public class FlightPlatform
    {
        /// <summary>
        /// Version of the flight controller's object table; null while no drone is selected.
        /// </summary>
        public string VFC()
        {
            return UAVAdmin.CurUav?.UObjAdmin.Version;
        }
    }
}
