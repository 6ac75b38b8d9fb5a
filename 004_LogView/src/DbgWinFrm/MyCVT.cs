using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Component.GIS;
using Component.TPLinkNS;
using Component.UObj;

namespace LogView.DbgWinFrm
{
    /// <summary>
    /// The log database: one folder per converted run, holding LogDb.xml (a DataSet with its
    /// schema) and the config files the run was converted with. Tables: Pos (Ts, Utc, Lat, Lng,
    /// Alt) from the position records, one table per numeric record type (EStd2, EStd3: Ts, Utc
    /// and the columns LogTypeInfoSet names), Tlm (Ts, Utc, Type, Text) for the text records, and
    /// BinLog from *.lDR files (BinLogEntry's columns). Ts is seconds from the start of recording.
    /// </summary>
    public static class MyCVT
    {
        public const string DbFile = "LogDb.xml";

        /// <summary>
        /// The folder the last conversion wrote its run folder into.
        /// </summary>
        internal static string DbRoot;

        internal static DataSet NewLogDb()
        {
            var db = new DataSet("LogDb");
            var pos = db.Tables.Add("Pos");
            AddTimeColumns(pos);
            foreach (var name in new[] { "Lat", "Lng", "Alt" }) pos.Columns.Add(name, typeof(double));
            var tlm = db.Tables.Add("Tlm");
            AddTimeColumns(tlm);
            tlm.Columns.Add("Type", typeof(int));
            tlm.Columns.Add("Text", typeof(string));
            return db;
        }

        private static void AddTimeColumns(DataTable dt)
        {
            dt.Columns.Add("Ts", typeof(double));
            dt.Columns.Add("Utc", typeof(DateTime));
        }

        /// <summary>
        /// Adds the records of one raw log to the database; false for a file that is neither
        /// *.TLog nor *.lDR.
        /// </summary>
        internal static bool Convert(string file, DataSet db)
        {
            var ext = Path.GetExtension(file);
            if (string.Equals(ext, ".TLog", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var rcrd in TlmMod.Load(file)) AddTlm(rcrd, db);
                return true;
            }
            if (!string.Equals(ext, ".lDR", StringComparison.OrdinalIgnoreCase)) return false;

            DataTable bin;
            using (var fs = File.OpenRead(file)) bin = BinLogEntry.Load(fs);
            if (!db.Tables.Contains(bin.TableName))
            {
                db.Tables.Add(bin);
                return true;
            }
            // Index is unique: the records of a further file follow on after those already there.
            var dest = db.Tables[bin.TableName];
            var offset = dest.Rows.Count;
            foreach (DataRow row in bin.Rows)
            {
                var values = row.ItemArray;
                values[0] = (int)values[0] + offset;
                dest.Rows.Add(values);
            }
            return true;
        }

        private static void AddTlm(TlmRcrd rcrd, DataSet db)
        {
            var ts = rcrd.Time / 1000.0;
            var value = StdTlmDef.Parse(rcrd);
            if (value is AbsPos pos)
            {
                db.Tables["Pos"].Rows.Add(ts, rcrd.Utc, pos.Lat, pos.Lng, pos.Alt);
            }
            else if (value is double[] numbers)
            {
                var name = rcrd.TlmType.ToString();
                var dt = db.Tables[name];
                if (dt == null)
                {
                    dt = db.Tables.Add(name);
                    AddTimeColumns(dt);
                    foreach (var col in LogTypeInfoSet.Inst.Names(name, numbers.Length)) dt.Columns.Add(col, typeof(double));
                }
                dt.Rows.Add(new object[] { ts, rcrd.Utc }.Concat(numbers.Take(dt.Columns.Count - 2).Cast<object>()).ToArray());
            }
            else
            {
                db.Tables["Tlm"].Rows.Add(ts, rcrd.Utc, (int)rcrd.TlmType, Encoding.UTF8.GetString(rcrd.Tlm, 2, rcrd.TlmLen - 4));
            }
        }

        /// <summary>
        /// Reads the run's database and caches its positions and the aircraft type of its work
        /// status (the last "无人机型" given; RESERVE when none), and returns the positions.
        /// </summary>
        public static DataTable LoadFromLogDb(string dirNm)
        {
            var db = new DataSet();
            db.ReadXml(Path.Combine(DbRoot, dirNm, DbFile), XmlReadMode.ReadSchema);
            var type = UAVTYPE.RESERVE;
            foreach (var row in db.Tables["Tlm"].Rows.Cast<DataRow>().Where(r => (int)r["Type"] == (int)LinkDef.TlmType.EStd0))
            {
                var value = new Tlm0SLWorkStatus(((string)row["Text"]).Split(',').Select(s => s.Trim()))["无人机型"];
                if (value != null && Enum.TryParse(value, out UAVTYPE t)) type = t;
            }
            CachedServer.Inst.UavType = type;
            return CachedServer.Inst.CachedDt = db.Tables["Pos"];
        }
    }
}
