using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Component.TPLinkNS
{
    /// <summary>
    /// The parser of each telemetry record type, and which types carry aircraft data and which
    /// carry commands. The standard parsers are registered from the start.
    /// </summary>
    public static class StdTlmDef
    {
        public static readonly LinkDef.TlmType[] UavDataDef = { LinkDef.TlmType.EStd1, LinkDef.TlmType.EStd2, LinkDef.TlmType.EStd3 };

        public static readonly LinkDef.TlmType[] UavCmdDef = { LinkDef.TlmType.EStd0, LinkDef.TlmType.EStd4 };

        private static readonly Dictionary<LinkDef.TlmType, Func<TlmRcrd, object>> Parsers = new Dictionary<LinkDef.TlmType, Func<TlmRcrd, object>>
        {
            { LinkDef.TlmType.EStd0, StdTlm0.Parse },
            { LinkDef.TlmType.EStd1, StdTlm1.Parse },
            { LinkDef.TlmType.EStd2, StdTlm2.Parse },
            { LinkDef.TlmType.EStd3, StdTlm3.Parse },
            { LinkDef.TlmType.EStd4, StdTlm4.Parse }
        };

        public static void AddTlmDef(LinkDef.TlmType type, Func<TlmRcrd, object> parser)
        {
            lock (Parsers) Parsers[type] = parser;
        }

        /// <summary>
        /// Sets and returns the record's Value; a type with no parser gives null.
        /// </summary>
        public static object Parse(TlmRcrd rcrd)
        {
            Func<TlmRcrd, object> parser;
            lock (Parsers) Parsers.TryGetValue(rcrd.TlmType, out parser);
            return rcrd.Value = parser?.Invoke(rcrd);
        }

        /// <summary>
        /// The comma fields of the record's text, trimmed.
        /// </summary>
        internal static string[] Fields(TlmRcrd rcrd) =>
            Encoding.UTF8.GetString(rcrd.Tlm, 2, rcrd.TlmLen - 4).Split(',').Select(s => s.Trim()).ToArray();

        internal static double[] Numbers(TlmRcrd rcrd) =>
            Fields(rcrd).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }
}
