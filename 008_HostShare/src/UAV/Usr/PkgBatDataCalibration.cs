using System.IO;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Calibration data of a battery channel: the scale, the raw voltage it was read at and the
    /// real voltage measured meanwhile.
    /// </summary>
    public abstract class PkgBatDataCalibration : UsrPkg
    {
        protected PkgBatDataCalibration(byte code) : base(code)
        {
        }

        public BatteryNo BatteryNo = new BatteryNo();
        public int Scale;
        public int CurVolt;
        public int RealVolt;

        protected override void Write(BinaryWriter writer)
        {
            BatteryNo.Write(writer);
            writer.Write(Scale);
            writer.Write(CurVolt);
            writer.Write(RealVolt);
        }
    }
}
