using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Component.CoordTrans.Enum;

namespace RTKBase
{
    /// <summary>The NTRIP caster's source table: its answer to a request without a mount point.</summary>
    public static class SourceTable
    {
        public static NTRIPResponseCode ResultCode { get; set; }

        /// <summary>The table's text: "STR;mountpoint;…" lines and others up to ENDSOURCETABLE.</summary>
        public static string Source { get; set; } = "";

        /// <summary>The mount point's login from the startup parameters, Base64-encoded.</summary>
        public static string Base64Info { get; set; } = "";

        /// <summary>The mount points the table lists.</summary>
        public static List<string> Mounts =>
            Source.Split('\n').Select(l => l.Split(';')).Where(f => f.Length > 1 && f[0].Trim() == "STR").Select(f => f[1]).ToList();

        /// <summary>
        /// Reads the caster's answer. A source table ("SOURCETABLE 200 OK") is kept and saved to
        /// ConstSet.SRC_TABLE, and ResultCode becomes Success; any other answer gives No200 and keeps
        /// the table there was. The address and port name the caster the answer came from.
        /// </summary>
        public static void ParseCaster(byte[] bytes, string address, int port)
        {
            var text = Encoding.UTF8.GetString(bytes ?? new byte[0]);
            if (!text.StartsWith("SOURCETABLE 200 OK"))
            {
                ResultCode = NTRIPResponseCode.No200;
                return;
            }
            ResultCode = NTRIPResponseCode.Success;
            Source = text;
            File.WriteAllText(ConstSet.SRC_TABLE, text);
        }
    }
}
