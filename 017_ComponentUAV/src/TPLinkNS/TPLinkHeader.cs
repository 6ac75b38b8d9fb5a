using System;

namespace Component.TPLinkNS
{
    /// <summary>
    /// Frame layout of the link: F5 F5, message, code, length, data. The length counts the
    /// message and code bytes and the data (so LinkKeep's heartbeat F5 F5 1A E2 02 is a whole frame
    /// with no data); a frame carries at most 253 data bytes. Integers in data are little-endian.
    /// </summary>
    public static class TPLinkHeader
    {
        public const byte Sync = 0xF5;

        /// <summary>
        /// Header bytes before the data: sync word, message, code and length.
        /// </summary>
        public const int Lenth = 5;

        public const int MaxData = 255 - 2;

        public static byte[] Pack(MESSAGE msg, byte code, byte[] data = null)
        {
            var len = data?.Length ?? 0;
            if (len > MaxData) throw new ArgumentOutOfRangeException(nameof(data));
            var frame = new byte[Lenth + len];
            frame[0] = Sync;
            frame[1] = Sync;
            frame[2] = (byte)msg;
            frame[3] = code;
            frame[4] = (byte)(len + 2);
            if (len > 0) Buffer.BlockCopy(data, 0, frame, Lenth, len);
            return frame;
        }

        public static MESSAGE Msg(byte[] frame) => (MESSAGE)frame[2];

        public static byte Code(byte[] frame) => frame[3];

        /// <summary>
        /// The data bytes after the header.
        /// </summary>
        public static byte[] Data(byte[] frame)
        {
            var data = new byte[frame.Length - Lenth];
            Buffer.BlockCopy(frame, Lenth, data, 0, data.Length);
            return data;
        }
    }
}
