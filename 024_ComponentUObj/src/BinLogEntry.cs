/*
 * Decodes a stream of fixed-size binary telemetry records into a DataTable. BinLogEntry mirrors
 * one packed record. Load sizes each record with Marshal.SizeOf, converts each byte block to the
 * struct, and turns it into strings, either through StrVal or through an optional LogParser's
 * comma-separated output. FillRowData then parses those strings into the integer columns that Load
 * built from StrMem, so StrVal, StrMem and the field order must stay aligned.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;

using Component.Share;

namespace Component.UObj
{
    /// <summary>
    /// Pack = 1 removes padding so the layout matches the byte stream. The 34 fields take 72 bytes
    /// (29 two-byte, 3 four-byte and 2 one-byte fields), which is the record size Load reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BinLogEntry
    {
        public short AccX;
        public short AccY;
        public short AccZ;

        public short GyroX;
        public short GyroY;
        public short GyroZ;

        public short MagX;
        public short MagY;
        public short MagZ;

        public short Roll;
        public short Pitch;
        public ushort Yaw;

        public int Lng;
        public int Lat;
        public int Alt;

        public ushort AGL;
        public short BaroAlt;
        public short ASPD;


        public short VelN;
        public short VelE;
        public short VelD;
        public byte SatCnt;
        public byte GPSSta;
        public ushort HDOP;

        public ushort BAT1;
        public ushort BAT2;


        public short dRoll;
        public short dPitch;
        public ushort dYaw;

        public short dSpd;

        public short Ail;
        public short Ele;
        public short Rud;
        public short Thr;

        /// <summary>
        /// Values are listed in the same order as StrMem, and FillRowData writes element j into
        /// column j+1, so adding or reordering a field means changing both arrays in step.
        /// </summary>
        public string[] StrVal =>
            new[]
            {
                AccX.ToString(), AccY.ToString(), AccZ.ToString(),
                GyroX.ToString(), GyroY.ToString(), GyroZ.ToString(),
                MagX.ToString(), MagY.ToString(), MagZ.ToString(),
                Roll.ToString(), Pitch.ToString(), Yaw.ToString(),
                Lng.ToString(), Lat.ToString(), Alt.ToString(),
                AGL.ToString(), BaroAlt.ToString(), ASPD.ToString(),
                VelN.ToString(), VelE.ToString(), VelD.ToString(),SatCnt.ToString(), GPSSta.ToString(), HDOP.ToString(),
                BAT1.ToString(), BAT2.ToString(),
                dRoll.ToString(),dPitch.ToString(),dYaw.ToString(), dSpd.ToString(),
                Ail.ToString(), Ele.ToString(), Rud.ToString(), Thr.ToString()
                
            };

        /// <summary>
        /// Supplies Load's data column names, one per field, matching StrVal by position.
        /// </summary>
        public static string[] StrMem =>
            new[]
            {
                nameof(AccX), nameof(AccY), nameof(AccZ),
                nameof(GyroX), nameof(GyroY), nameof(GyroZ),
                nameof(MagX), nameof(MagY), nameof(MagZ),
                nameof(Roll), nameof(Pitch), nameof(Yaw),
                nameof(Lng), nameof(Lat), nameof(Alt),
                nameof(AGL), nameof(BaroAlt), nameof(ASPD),
                nameof(VelN), nameof(VelE), nameof(VelD), nameof(SatCnt), nameof(GPSSta), nameof(HDOP),
                nameof(BAT1), nameof(BAT2),
                nameof(dRoll), nameof(dPitch), nameof(dYaw), nameof(dSpd),
                nameof(Ail), nameof(Ele), nameof(Rud), nameof(Thr)
            };


        /// <summary>
        /// The schema is built before the stream is checked, so a null stream still returns an
        /// empty table with the Index column and all data columns.
        /// </summary>
        public static DataTable Load(Stream fs, LogParser parser=null)
        {
            DataTable dt = new DataTable("BinLog");

            var idBin = dt.Columns.Add("Index", typeof(Int32));
            idBin.AllowDBNull = false;
            idBin.Unique = true;
            // Load sets each row's Index explicitly to the record number i, so these
            // auto-increment settings apply only to rows added without a value.
            idBin.AutoIncrementSeed = 0;
            idBin.AutoIncrement = true;
            
            var memberNames = StrMem;
            for (int i = 0; i < memberNames.Length; i++)
            {
                var name = memberNames[i];
                // Only the first letter is raised, so dRoll becomes column DRoll, while
                // ModuleInfo.Names keeps dRoll.
                name = char.ToUpper(name[0]) + name.Substring(1);
                dt.Columns.Add(name, typeof(int));
            }

            if (fs == null) return dt;
            // Counts whole records only, from the current position: a 150-byte stream at position
            // 0 gives 2 records and leaves the last 6 bytes unread.
            var count = (fs.Length - fs.Position) / Marshal.SizeOf(typeof(BinLogEntry));

            for (int i = 0; i < count; i++)
            {
                var b = new byte[Marshal.SizeOf(typeof(BinLogEntry))];
                fs.Read(b, 0, b.Length);
                var log = DataUtil.BytesToStruct<BinLogEntry>(b);

                var dr = dt.NewRow();
                dr[0] = i;
                if (parser != null)
                {
                    // The parser's text is split on commas, so its values must come in column
                    // order.
                    var segs = parser.ConvertToString(log) .Split(',');
                    FillRowData(segs, dr);
                }
                else
                    FillRowData(log.StrVal, dr);
                
                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Parses each string into an int for the matching data column; column 0 holds Index, hence
        /// j+1.
        /// </summary>
        private static void FillRowData(string[] segs, DataRow dr)
        {
           

            for (var j = 0; j < segs.Length; j++)
            {
                var s = segs[j];
                int val = 0;
                // Empty strings, and strings not starting with '-' or a digit, become 0. A string
                // that starts that way but is not a whole integer, such as "-" or "1.5", makes
                // Convert.ToInt32 throw.
                if (s.Length > 0)
                {
                    if (s[0] == '-' || s[0] == '0' || s[0] == '1' || s[0] == '2' || s[0] == '3' || s[0] == '4' ||
                        s[0] == '5' || s[0] == '6' || s[0] == '7' || s[0] == '8' || s[0] == '9')
                    {
                        val = Convert.ToInt32(s);
                    }
                }

                dr[j+1] = val;
            }
        }
    }
}
