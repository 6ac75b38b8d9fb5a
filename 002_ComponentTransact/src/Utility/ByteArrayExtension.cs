using System;

namespace Component.Utility
{
    public static class ByteArrayExtension
    {
        /// <summary>
        /// The len bytes from start, as a new array.
        /// </summary>
        public static byte[] GetSubBytes(this byte[] bytes, int start, int len)
        {
            var sub = new byte[len];
            Buffer.BlockCopy(bytes, start, sub, 0, len);
            return sub;
        }
    }
}
