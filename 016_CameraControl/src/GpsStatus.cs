namespace CameraControl
{
    /// <summary>
    /// Status of a single satellite seen by the GPS receiver
    /// </summary>
    public class GpsStatus
    {
        /// <summary>
        /// Plain value holder: setters store values exactly as given, with no range checks, so any
        /// elevation, azimuth or SNR the caller supplies is kept.
        /// </summary>
        private int satelliteId;
        private int satelliteUsed;
        private int satelliteElevation;
        private double satelliteAzimuth;
        private int satelliteSnr;

        /// <summary>
        /// Satellite identifier
        /// </summary>
        public int SatelliteID
        {
            get { return satelliteId; }
            set { satelliteId = value; }
        }

        /// <summary>
        /// Whether the satellite is used for the fix
        /// </summary>
        public int SatelliteUsed
        {
            // Kept as an int, not a bool; no conversion or check is applied.
            get { return satelliteUsed; }
            set { satelliteUsed = value; }
        }

        /// <summary>
        /// Elevation of the satellite
        /// </summary>
        public int SatelliteElevation
        {
            get { return satelliteElevation; }
            set { satelliteElevation = value; }
        }

        /// <summary>
        /// Azimuth of the satellite
        /// </summary>
        public double SatelliteAzimuth
        {
            get { return satelliteAzimuth; }
            set { satelliteAzimuth = value; }
        }

        /// <summary>
        /// Signal to noise ratio of the satellite
        /// </summary>
        public int SatelliteSnr
        {
            get { return satelliteSnr; }
            set { satelliteSnr = value; }
        }
    }
}
