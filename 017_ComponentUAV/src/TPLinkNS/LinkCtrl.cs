/*
 * Holds the newest link-box status; Update pins a byte block and marshals a TPLINK_SYS_STATUS from
 * its start.
 */
using System;
using System.Runtime.InteropServices;

namespace Component.TPLinkNS
{
    /// <summary>
    /// The last status record the link box sent.
    /// </summary>
    public class LinkCtrl
    {
        public TPLINK_SYS_STATUS Message { get; private set; }

        internal void Update(byte[] data)
        {
            var size = Marshal.SizeOf(typeof(TPLINK_SYS_STATUS));
            // A shorter block is ignored and the last status is kept; bytes past the struct are
            // not read.
            if (data.Length < size) return;
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Message = (TPLINK_SYS_STATUS)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(TPLINK_SYS_STATUS));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
