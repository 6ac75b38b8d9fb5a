using System.IO;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// A power sampling run: the answer holds the eight readings at the upper references, then the
    /// eight at the lower ones.
    /// </summary>
    public abstract class PkgPowerSampling : UsrPkg
    {
        protected PkgPowerSampling(byte code) : base(code)
        {
        }

        public Sampled Received { get; private set; }

        protected override void Read(BinaryReader reader) =>
            Received = new Sampled { UpperVie = new VenX8().Read<VenX8>(reader), LowerVie = new VenX8().Read<VenX8>(reader) };
    }
}
