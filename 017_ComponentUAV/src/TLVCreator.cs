/*
 * Turns a value into tag-length-value bytes by reflection: CreateTLVArray numbers the public
 * instance fields from 0 as tags, and ValueBytes gives each field's raw bytes by its type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Component.UAV
{
    /// <summary>
    /// Writes the public fields of a value, in declaration order, as tag (field index), length
    /// and little-endian value bytes.
    /// </summary>
    public static class TLVCreator
    {
        public static byte[] CreateTLVArray<T>(T value)
        {
            var bytes = new List<byte>();
            byte tag = 0;
            // Inherited public fields are included; MetadataToken order follows the order in which
            // the fields are defined in the assembly.
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken))
            {
                var val = ValueBytes(field.GetValue(value));
                // The tag is a byte, so it wraps back to 0 after 256 fields.
                bytes.Add(tag++);
                // No value is longer than 8 bytes, so its length fits in a byte; on a
                // little-endian machine, a byte 5 followed by a uint 300 gives 00 01 05 01 04 2C
                // 01 00 00.
                bytes.Add((byte)val.Length);
                bytes.AddRange(val);
            }
            return bytes.ToArray();
        }

        private static byte[] ValueBytes(object value)
        {
            // An enum reports its underlying type's code, so an enum field is written as that
            // integer; a null field value throws here.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return new[] { (byte)((bool)value ? 1 : 0) };
                case TypeCode.Byte: return new[] { Convert.ToByte(value) };
                case TypeCode.SByte: return new[] { unchecked((byte)Convert.ToSByte(value)) };
                case TypeCode.Int16: return BitConverter.GetBytes(Convert.ToInt16(value));
                case TypeCode.UInt16: return BitConverter.GetBytes(Convert.ToUInt16(value));
                case TypeCode.Int32: return BitConverter.GetBytes(Convert.ToInt32(value));
                case TypeCode.UInt32: return BitConverter.GetBytes(Convert.ToUInt32(value));
                case TypeCode.Int64: return BitConverter.GetBytes(Convert.ToInt64(value));
                case TypeCode.UInt64: return BitConverter.GetBytes(Convert.ToUInt64(value));
                case TypeCode.Single: return BitConverter.GetBytes(Convert.ToSingle(value));
                case TypeCode.Double: return BitConverter.GetBytes(Convert.ToDouble(value));
                default: throw new NotSupportedException(value.GetType().ToString());
            }
        }
    }
}
