using System;
using System.IO;
using Component.Survey;

namespace HostShare.UAV
{
    /// <summary>
    /// The ground station services the UAV commands hand their results to: the guide interface of
    /// an attached planner, the mission host, the flight controller and the log file writer.
    /// </summary>
    public class App
    {
        public static App Instance { get; } = new App();

        /// <summary>
        /// Guide interface of an attached planner; null while none is attached, and then a guide
        /// goes to the aircraft only.
        /// </summary>
        public IFlightInterface FI { get; set; }

        public MissionHost HP { get; } = new MissionHost();

        public FlightPlatform FP { get; } = new FlightPlatform();

        public LogFileUtil Util { get; } = new LogFileUtil();

        /// <summary>
        /// The Log folder of the open project, or of the program while no project path is set.
        /// </summary>
        public string GetProjectLogPath()
        {
            return Path.Combine(PrjAdmin.PrjPath ?? AppDomain.CurrentDomain.BaseDirectory, "Log");
        }
    }
}
