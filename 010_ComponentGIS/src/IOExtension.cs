using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Component.GIS
{
    public static class IOExtension
    {
        /// <summary>Reads count bytes from offset; bytes past the end of the file stay 0.</summary>
        public static byte[] OpenToBytes(this FileInfo file, int offset, int count)
        {
            var bytes = new byte[count];
            using (var fs = file.OpenRead())
            {
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Read(bytes, 0, count);
            }
            return bytes;
        }

        /// <summary>Reads the bytes as consecutive values of the primitive type T.</summary>
        public static IEnumerable<T> Split<T>(this byte[] bytes) where T : struct
        {
            var size = Marshal.SizeOf(typeof(T));
            var values = new T[bytes.Length / size];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * size);
            return values;
        }
    }
}
