using System;

namespace Component.TPLinkNS
{
    /// <summary>
    /// One telemetry record. Tlm holds the code byte, the length byte, the text and a CRC16 of
    /// the bytes before it (TlmLen bytes in all); Params, RealTime and Value are filled by the
    /// readers of the record.
    /// </summary>
    public class TlmRcrd
    {
        public LinkDef.TlmType TlmType { get; set; }

        public byte[] Tlm { get; set; }

        public int TlmLen { get; set; }

        public DateTime Utc { get; set; }

        /// <summary>
        /// Milliseconds since the recording started.
        /// </summary>
        public uint Time { get; set; }

        public string[] Params { get; set; }

        public double RealTime { get; set; }

        /// <summary>
        /// What the parser registered for TlmType made of the record.
        /// </summary>
        public object Value { get; set; }
    }
}
