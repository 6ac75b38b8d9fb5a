namespace HostShare.UAV.Usr
{
    /// <summary>
    /// A sampling run of the battery channels.
    /// </summary>
    public abstract class PkgBatDataEx : UsrPkg
    {
        protected PkgBatDataEx(byte code) : base(code)
        {
        }
    }
}
