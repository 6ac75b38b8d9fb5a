namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Sends the Ven board a battery channel's scale, raw and real voltage.
    /// </summary>
    public class PkgVenBatCalibrationData : PkgBatDataCalibration
    {
        public PkgVenBatCalibrationData() : base(0x09)
        {
        }
    }
}
