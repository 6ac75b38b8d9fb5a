using System;

namespace Component.UAV
{
    /// <summary>
    /// The last user telemetry values: up to LEN bytes, 4 per field slot.
    /// </summary>
    public class FCUsrTlmData
    {
        public const uint LEN = 64;

        public const int MAX_IDS = (int)(LEN / 4);

        public byte[] Data { get; internal set; } = new byte[0];

        public DateTime Time { get; internal set; }
    }
}
