namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Sends the Aln board a battery channel's scale, raw and real voltage.
    /// </summary>
    public class PkgAlnBatCalibrationData : PkgBatDataCalibration
    {
        public PkgAlnBatCalibrationData() : base(0x19)
        {
        }
    }
}
