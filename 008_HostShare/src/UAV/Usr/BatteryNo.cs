using System.IO;
using System.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// A battery channel of the board: the caller sets the field of its channel to the channel's
    /// number, so the number is the largest field. Also the key of the channel list.
    /// </summary>
    public class BatteryNo
    {
        public byte Vol0, Vol1, Vol2, Vol3, Vol4, Vol5, Vol6, Vol7, Vol8, Vol9, Vol10, Vol11, Vol12, Vol13, Vol14, Vol15;

        internal void Write(BinaryWriter writer) =>
            writer.Write(GetType().GetFields().Max(f => (byte)f.GetValue(this)));
    }
}
