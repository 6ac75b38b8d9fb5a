using System;
using Component.Mission;

namespace GISView
{
    /// <summary>
    /// A command of a route as it goes up: its id, its point (degree, m above home), speed (m/s)
    /// and the jump target (Param1) or route length (Param15) of a jump or end command.
    /// </summary>
    public class CommandInfo
    {
        public byte CmdId { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public double Alt { get; set; }

        public double Speed { get; set; }

        public int Param1 { get; set; }

        public int Param15 { get; set; }

        /// <summary>
        /// The mission frame of the command (FlyCmdItem): latitude and longitude in 1e-7 degree,
        /// altitude in cm and Param1 as the value, speed in cm/s and Param15 as the extra.
        /// </summary>
        public byte[] GetBytes(short sequence)
        {
            var value = new AnyValue();
            BitConverter.GetBytes((int)Math.Round(Lat * 1e7)).CopyTo(value.Bytes, 0);
            BitConverter.GetBytes((int)Math.Round(Lng * 1e7)).CopyTo(value.Bytes, 4);
            BitConverter.GetBytes((int)Math.Round(Alt * 100)).CopyTo(value.Bytes, 8);
            BitConverter.GetBytes(Param1).CopyTo(value.Bytes, 12);
            var extra = new AnyValue();
            BitConverter.GetBytes((int)Math.Round(Speed * 100)).CopyTo(extra.Bytes, 0);
            BitConverter.GetBytes(Param15).CopyTo(extra.Bytes, 4);
            return new FlyCmdItem { Id = CmdId, Sequence = sequence, Value = value, Extra = extra }.GetBytes();
        }

        public override string ToString() => $"{CmdId},{Lat:F7},{Lng:F7},{Alt:F1},{Speed:F1},{Param1},{Param15}";
    }
}
