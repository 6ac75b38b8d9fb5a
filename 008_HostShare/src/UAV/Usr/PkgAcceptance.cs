using System.IO;
using System.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// An acceptance check: the answer holds one byte per power channel, not 0 when the channel met
    /// its target; it becomes ConfigPath.Config.IsConnectVie.
    /// </summary>
    public abstract class PkgAcceptance : UsrPkg
    {
        protected PkgAcceptance(byte code) : base(code)
        {
        }

        protected override void Read(BinaryReader reader) =>
            ConfigPath.Config.IsConnectVie = reader.ReadBytes(16).Select(b => b != 0).ToArray();
    }
}
