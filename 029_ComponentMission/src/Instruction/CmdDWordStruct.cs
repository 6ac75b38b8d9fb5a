using System.Runtime.CompilerServices;
using System.Text;

namespace Component.Mission.Instruction
{
    /// <summary>
    /// One DWORD field of a command frame. It reads as an int, or as a byte where the field is one
    /// byte wide; a value that does not fit a byte throws OverflowException.
    /// </summary>
    struct CmdDWordStruct
    {
        readonly uint _value;

        CmdDWordStruct(uint value)
        {
            _value = value;
        }

        /// <summary>
        /// Reads the next field of the frame at frameIndex in cmd: the count in intObj says how
        /// many fields were read before and goes up by one.
        /// </summary>
        public static CmdDWordStruct Parse(StrongBox<int> intObj, byte[] cmd, int frameIndex, bool little)
        {
            int i = frameIndex + 4 + 4 * intObj.Value++;
            return new CmdDWordStruct(little
                ? (uint)(cmd[i] | cmd[i + 1] << 8 | cmd[i + 2] << 16 | cmd[i + 3] << 24)
                : (uint)(cmd[i] << 24 | cmd[i + 1] << 16 | cmd[i + 2] << 8 | cmd[i + 3]));
        }

        public static implicit operator byte(CmdDWordStruct field)
        {
            return checked((byte)field._value);
        }

        public static implicit operator int(CmdDWordStruct field)
        {
            return unchecked((int)field._value);
        }

        /// <summary>
        /// Adds one field of cmd to its script line.
        /// </summary>
        public static void Reverse(FlyCmdItem cmd, StringBuilder sb, byte value)
        {
            sb.Append(' ').Append(value);
        }

        public static void Reverse(FlyCmdItem cmd, StringBuilder sb, int value)
        {
            sb.Append(' ').Append(value);
        }
    }
}
