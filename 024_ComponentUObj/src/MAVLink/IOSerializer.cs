using System;
using Component.UObj;

namespace MAVLink
{
    /// <summary>
    /// Reads and writes single values in host byte order.
    /// </summary>
    public class IOSerializer
    {
        public static readonly IOSerializer Instance = new IOSerializer();

        /// <summary>
        /// Takes value from size bytes at startIndex; false, leaving value as it was, when size is
        /// not the value's size or the buffer is too short.
        /// </summary>
        public bool BytesToStruct<T>(byte[] buf, int startIndex, int size, ref T value) where T : struct
        {
            if (buf == null || startIndex < 0 || startIndex + size > buf.Length || size != UObjUtility.GetMemSize(value))
                return false;
            value = (T)UObjBase.FromBytes(typeof(T), buf, startIndex);
            return true;
        }

        /// <summary>
        /// Writes value at startIndex and returns its size, or 0 when it does not fit.
        /// </summary>
        public int StructToBytes<T>(T value, byte[] buf, int startIndex) where T : struct
        {
            var bytes = UObjBase.ToBytes(value);
            if (buf == null || startIndex < 0 || startIndex + bytes.Length > buf.Length)
                return 0;
            Buffer.BlockCopy(bytes, 0, buf, startIndex, bytes.Length);
            return bytes.Length;
        }
    }
}
