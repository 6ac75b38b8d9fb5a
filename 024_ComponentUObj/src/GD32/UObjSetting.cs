using System;
using System.IO;
using System.Linq;
using Component.UObj;

namespace Component.GD32
{
    /// <summary>
    /// One setting of the flight controller's setting board, as the parameter editor loads, writes
    /// and reads it back: an 8-byte record of its id (the field id of the object member it sets)
    /// and its value, uint32 each, little-endian.
    /// </summary>
    public class UObjSetting : UObjBase
    {
        public UObjSetting(uint id, uint value)
        {
            UObjID = id;
            Value = value;
        }

        /// <summary>
        /// Reads one record from the stream.
        /// </summary>
        public UObjSetting(Stream stream)
        {
            var reader = new BinaryReader(stream);
            UObjID = reader.ReadUInt32();
            Value = reader.ReadUInt32();
        }

        public new uint UObjID { get; }

        public new uint Value { get; }

        public byte[] GetBytes() => BitConverter.GetBytes(UObjID).Concat(BitConverter.GetBytes(Value)).ToArray();
    }
}
