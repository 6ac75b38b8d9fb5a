namespace CameraControl
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Converts between primitive field values and their bytes in memory order.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Reads a T of length bytes from buffer[offset].
        /// </summary>
        public static T ByteArrayToUtimType<T>(byte[] buffer, int offset, int length) where T : struct
        {
            if (length != Marshal.SizeOf(typeof(T)))
            {
                throw new ArgumentException("length does not match the type", nameof(length));
            }
            return buffer.ByteArrayToStructure<T>(offset);
        }

        public static byte[] TypeToByteArray<T>(T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }
    }
}
