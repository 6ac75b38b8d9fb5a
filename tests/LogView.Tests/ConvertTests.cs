/*
 * Runs log conversion end to end. WriteTLog writes a raw binary log; ExecLogConvert or
 * ConvertDiskLog turns it into a log database under a run folder. MyCVT.LoadFromLogDb reads back
 * the position table, and the DumpTo helpers export it. The log has a header frame followed by two
 * type-1 frames, which give positions, and two type-2 frames, which fill the EStd2 table, so each
 * run yields two positions. Every test uses its own temporary folder, which Dispose removes with
 * its contents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using Component.TPLinkNS;
using Component.UObj;
using LogView.DbgWinFrm;
using Xunit;

namespace LogView.Tests
{
    /// <summary>
    /// Raw logs -> log database -> positions -> .pos/.kml, as the window runs them.
    /// </summary>
    public class ConvertTests : IDisposable
    {
        /// <summary>
        /// The folder is created when the field is initialised, so each test instance gets a fresh,
        /// empty folder.
        /// </summary>
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "LogViewTests_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// This is the base UTC time of every record; each record's UTC is this time plus its
        /// millisecond tick.
        /// </summary>
        private static readonly DateTime Utc = new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc);

        private string WriteTLog(string name)
        {
            var records = new[]
            {
                Record(0, "UAV出舱时间=2024-05-01 08:00:00,无人机型=SS820", 0),
                Record(1, "30.5,120.25,10.5", 1000),
                Record(2, "0.1,0.2,0.3", 1500),
                Record(1, "30.6,120.5,11", 2000),
                Record(2, "0.4,0.5,0.6", 2500)
            };
            var file = Path.Combine(_dir, name);
            // Each record is written as its tick, its UTC packed with ToBinary, a 16-bit payload
            // length and the payload, in that order.
            using (var writer = new BinaryWriter(File.Create(file)))
                foreach (var rcrd in records)
                {
                    writer.Write(rcrd.Time);
                    writer.Write(rcrd.Utc.ToBinary());
                    writer.Write((ushort)rcrd.TlmLen);
                    writer.Write(rcrd.Tlm);
                }
            return file;
        }

        /// <summary>
        /// The payload is three header bytes, with the record type in the middle, followed by the
        /// UTF-8 text. The time argument is used both as the tick and as the millisecond offset
        /// from Utc.
        /// </summary>
        private static TlmRcrd Record(byte type, string text, uint time) =>
            TlmMod.Record(new byte[] { 0x20, type, 0x00 }.Concat(Encoding.UTF8.GetBytes(text)).ToArray(), Utc.AddMilliseconds(time), time);

        [Fact]
        public void ConvertsRawLogsAndTheirConfigsIntoTheLogDatabase()
        {
            var tlog = WriteTLog("a.TLog");
            var ldr = Path.Combine(_dir, "b.lDR");
            // Two zero-filled 72-byte records make up this binary log; the database is later
            // expected to hold two BinLog rows from them.
            File.WriteAllBytes(ldr, new byte[72 * 2]);
            var map = Path.Combine(_dir, "map.cfg");
            // This maps the first two EStd2 values to Roll and Pitch. The unmapped third value
            // keeps the generated name V2, as the column check below shows.
            File.WriteAllLines(map, new[] { "# names", "EStd2=Roll,Pitch" });
            var nc = Path.Combine(_dir, "nc.xml");
            File.WriteAllText(nc, "<LogCfg Path=\"D:/DiskLog\"/>");
            var status = new List<string>();
            Action<string> onStatus = s => status.Add(s);
            // The handler is removed in finally, so a throwing conversion does not leave it
            // attached to the shared CommonLogServer instance.
            CommonLogServer.Instance.LogStatus += onStatus;
            try
            {
                // The map file is passed both as one of the inputs and as the map.
                LogShare.ExecLogConvert(new[] { tlog, ldr, map }, nc, map, _dir, true, "run");
            }
            finally
            {
                CommonLogServer.Instance.LogStatus -= onStatus;
            }

            var pos = MyCVT.LoadFromLogDb("run");
            Assert.Equal(new[] { 30.5, 30.6 }, pos.Rows.Cast<DataRow>().Select(r => (double)r["Lat"]));
            // Ts is the tick in seconds: the position records at 1000 and 2000 ms give 1.0 and
            // 2.0.
            Assert.Equal(new[] { 1.0, 2.0 }, pos.Rows.Cast<DataRow>().Select(r => (double)r["Ts"]));
            // Loading also caches the table and the aircraft type read from the header frame in
            // CachedServer.
            Assert.Same(pos, CachedServer.Inst.CachedDt);
            Assert.Equal(UAVTYPE.SS820, CachedServer.Inst.UavType);
            Assert.True(File.Exists(Path.Combine(_dir, "run", "nc.xml")) && File.Exists(Path.Combine(_dir, "run", "map.cfg")));
            Assert.StartsWith("跳过", status[2]);

            var db = new DataSet();
            db.ReadXml(Path.Combine(_dir, "run", MyCVT.DbFile), XmlReadMode.ReadSchema);
            // Ts and Utc come first, then the mapped names, then a generated name for each value
            // the map leaves out.
            Assert.Equal(new[] { "Ts", "Utc", "Roll", "Pitch", "V2" }, db.Tables["EStd2"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, db.Tables["BinLog"].Rows.Count);
        }

        [Fact]
        public void AnAddedFieldsSeriesHoldsTheLoadedLogsPoints()
        {
            LogShare.ExecLogConvert(new[] { WriteTLog("a.TLog") }, null, null, _dir, false, "run");
            var pos = MyCVT.LoadFromLogDb("run");
            // first is the log's start time, which serves as the plot's time origin.
            SubView.LogPlotUtil.LogTimeRange(pos, out var first, out _);

            var series = new SciChart.Charting.Model.DataSeries.XyDataSeries<double, double> { SeriesName = "EStd2#3" };
            SubView.LogPlotUtil.FillSeries(series, pos.DataSet, first);
            // X is seconds from first, so the type-2 records at 1500 and 2500 ms give 1.5 and 2.5.
            // Column 3, counted from zero past Ts and Utc, is each record's second value: 0.2 and
            // 0.5.
            Assert.Equal(new[] { 1.5, 2.5 }, series.XValues);
            Assert.Equal(new[] { 0.2, 0.5 }, series.YValues);
        }

        [Fact]
        public void ConvertsTheLogsOfADiskLogZip()
        {
            var zip = Path.Combine(_dir, "log_42_x.Zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                archive.CreateEntryFromFile(WriteTLog("c.TLog"), "sub/c.TLog");

            // GetSubString takes the text between "log_" and the next "_", here 42, which names
            // the run folder loaded below.
            LogShare.ConvertDiskLog(null, zip, zip.GetSubString("log_", "_"), _dir);

            Assert.Equal(2, MyCVT.LoadFromLogDb("42").Rows.Count);
        }

        [Fact]
        public void ExportsPositionsAsPosAndKml()
        {
            LogShare.ExecLogConvert(new[] { WriteTLog("d.TLog") }, null, null, _dir, true, "exp");
            IReadOnlyList<UObjCamState> posData = MyCVT.LoadFromLogDb("exp").Rows.Cast<DataRow>().Select(LogShare.ToCamState).ToList();
            var posFile = Path.Combine(_dir, "sd_pos.pos");
            var kmlFile = Path.Combine(_dir, "sd_pos.kml");
            var culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses decimal commas, so running under it checks that the exported
            // numbers still use dots.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                LogShare.DumpToPos(posData, posFile);
                LogShare.DumpToKml(posData, kmlFile);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The first field is seconds of the day in UTC: 8 × 3600 + 1 = 28801 for the record 1
            // s after eight o'clock. Longitude comes before latitude.
            Assert.Equal(new[] { "28801,0,AUTO,120.25,30.5,10.5", "28802,0,AUTO,120.5,30.6,11" }, File.ReadAllLines(posFile));
            var kml = File.ReadAllText(kmlFile);
            // The KML name is the output file name without its extension.
            Assert.Contains("<name>sd_pos</name>", kml);
            Assert.Contains("120.25,30.5,10.5", kml);
            Assert.Contains("120.5,30.6,11", kml);
        }
    }
}
