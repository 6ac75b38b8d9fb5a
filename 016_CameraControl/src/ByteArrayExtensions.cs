namespace CameraControl
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Field access on payload byte arrays.
    /// </summary>
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Reads a value of type T (a primitive or a struct, in memory layout) from buffer[offset].
        /// </summary>
        public static T ByteArrayToStructure<T>(this byte[] buffer, int offset) where T : struct
        {
            if (offset < 0 || offset + Marshal.SizeOf(typeof(T)) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// A new array with count bytes of buffer from start.
        /// </summary>
        public static byte[] CopyTo(this byte[] buffer, int start, int count)
        {
            var result = new byte[count];
            Array.Copy(buffer, start, result, 0, count);
            return result;
        }

        /// <summary>
        /// A new array of size bytes: buffer cut or zero-padded to it (a null buffer gives zeros).
        /// </summary>
        public static byte[] Resize(this byte[] buffer, int size)
        {
            var result = new byte[size];
            if (buffer != null)
            {
                Array.Copy(buffer, result, Math.Min(size, buffer.Length));
            }
            return result;
        }
    }
}
