using System.IO;
using System.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Values of a board packet: every public field, in the order declared, as a little-endian
    /// float (a byte field as one byte).
    /// </summary>
    public abstract class UsrData
    {
        internal void Write(BinaryWriter writer)
        {
            foreach (var field in GetType().GetFields().OrderBy(f => f.MetadataToken))
                if (field.FieldType == typeof(byte)) writer.Write((byte)field.GetValue(this));
                else writer.Write((float)field.GetValue(this));
        }

        internal T Read<T>(BinaryReader reader) where T : UsrData
        {
            foreach (var field in GetType().GetFields().OrderBy(f => f.MetadataToken))
                field.SetValue(this, reader.ReadSingle());
            return (T)this;
        }
    }
}
