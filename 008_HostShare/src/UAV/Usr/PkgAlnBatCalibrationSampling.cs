namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Starts sampling the Aln board's battery channels with their new calibration.
    /// </summary>
    public class PkgAlnBatCalibrationSampling : PkgBatDataEx
    {
        public PkgAlnBatCalibrationSampling() : base(0x1A)
        {
        }
    }
}
