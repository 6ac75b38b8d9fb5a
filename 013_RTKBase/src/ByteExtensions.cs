using System;
using System.Linq;
using System.Text;

namespace RTKBase
{
    public static class ByteExtensions
    {
        /// <summary>The value's bytes: a byte array as it is, a byte alone, an int little-endian, text in UTF-8.</summary>
        public static byte[] ToBytes(this object value)
        {
            switch (value)
            {
                case byte[] bytes: return bytes;
                case byte b: return new[] { b };
                case int i: return BitConverter.GetBytes(i);
                case string s: return Encoding.UTF8.GetBytes(s);
                default: throw new ArgumentException("No bytes for " + value?.GetType().Name);
            }
        }

        /// <summary>The bytes of hex text, with or without '-' between them: "FE-55" and "FE55" give FE 55.</summary>
        public static byte[] LoadHex(this string hex)
        {
            var digits = hex.Replace("-", "").Replace(" ", "");
            return Enumerable.Range(0, digits.Length / 2).Select(i => Convert.ToByte(digits.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
