namespace Planner
{
    /// <summary>
    /// Stand-in for the battery power-switch helper of the work-order program (a device this repo
    /// has no driver for): no port is configured for it.
    /// </summary>
    public class BatteryControlHelper
    {
        public BatteryControlHelper(string cmd, object gpsManager)
        {
        }

        /// <summary>
        /// The port the power switch is linked through; empty, none is configured.
        /// </summary>
        public string LinkFromType => "";
    }
}
