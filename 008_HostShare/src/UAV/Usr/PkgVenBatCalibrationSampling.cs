namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Ven board's battery channels with their new calibration.
    /// </summary>
    public class PkgVenBatCalibrationSampling : PkgBatDataEx
    {
        public PkgVenBatCalibrationSampling() : base(0x0A)
        {
        }
    }
}
