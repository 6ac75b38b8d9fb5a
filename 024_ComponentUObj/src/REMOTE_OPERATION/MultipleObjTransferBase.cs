using System;

namespace Component.UObj.REMOTE_OPERATION
{
    /// <summary>
    /// Moves member bytes between a transfer buffer and a member.
    /// </summary>
    public class MultipleObjTransferBase
    {
        public MultipleObjTransferBase(object owner)
        {
        }

        /// <summary>
        /// The count bytes at start; false when the buffer is shorter.
        /// </summary>
        public bool GetBytes(byte[] buf, int start, int count, out byte[] value)
        {
            value = null;
            if (buf == null || start < 0 || count <= 0 || start + count > buf.Length) return false;
            value = new byte[count];
            Buffer.BlockCopy(buf, start, value, 0, count);
            return true;
        }

        /// <summary>
        /// Writes value at start and returns its length, or 0 when it does not fit.
        /// </summary>
        public int SetValue(byte[] value, byte[] buf, int start)
        {
            if (value == null || buf == null || start < 0 || start + value.Length > buf.Length) return 0;
            Buffer.BlockCopy(value, 0, buf, start, value.Length);
            return value.Length;
        }
    }
}
