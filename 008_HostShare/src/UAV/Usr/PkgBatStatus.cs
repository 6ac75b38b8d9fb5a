using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Reads the board's live values: the raw voltage of the 16 battery channels (uint16), then the
    /// voltage and current of power channels 0 and 1 (float).
    /// </summary>
    public class PkgBatStatus : UsrPkg
    {
        public PkgBatStatus() : base(0x20)
        {
        }

        public ushort[] CurVol { get; private set; }

        public Dictionary<string, float> Readings { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            CurVol = Enumerable.Range(0, 16).Select(i => reader.ReadUInt16()).ToArray();
            Readings = new[] { "Ven0Voltage", "Ven0Current", "Ven1Voltage", "Ven1Current" }
                .ToDictionary(k => k, k => reader.ReadSingle());
        }
    }
}
