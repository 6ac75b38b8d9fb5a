using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Component.UObj;
using LogView.DbgWinFrm;
using SharpKml.Base;
using SharpKml.Dom;

namespace LogView
{
    /// <summary>
    /// Log conversion into the log database (see MyCVT), reporting through CommonLogServer, and
    /// the position exports.
    /// </summary>
    public static class LogShare
    {
        /// <summary>
        /// Converts the raw logs (*.TLog, *.lDR) into the run folder dirNm under outPath, naming
        /// the numeric columns from the map config. With keepCfg the NC config and the map config
        /// are copied into the run folder beside the database. The database of an existing run of
        /// that name is overwritten.
        /// </summary>
        public static void ExecLogConvert(IList<string> recv, string ncCfg, string mapCfg, string outPath, bool keepCfg, string dirNm)
        {
            var dir = Path.Combine(outPath, dirNm);
            if (File.Exists(mapCfg)) LogTypeInfoSet.Inst.Load(mapCfg);
            var db = MyCVT.NewLogDb();
            for (var i = 0; i < recv.Count; i++)
            {
                CommonLogServer.Instance.Status((MyCVT.Convert(recv[i], db) ? "转换 " : "跳过 ") + recv[i]);
                CommonLogServer.Instance.Prog((i + 1) * 100 / recv.Count);
            }

            Directory.CreateDirectory(dir);
            if (keepCfg)
                foreach (var cfg in new[] { ncCfg, mapCfg }.Where(File.Exists))
                    File.Copy(cfg, Path.Combine(dir, Path.GetFileName(cfg)), true);
            db.WriteXml(Path.Combine(dir, MyCVT.DbFile), XmlWriteMode.WriteSchema);
            MyCVT.DbRoot = outPath;
            CommonLogServer.Instance.Status("转换完成: " + dir);
        }

        /// <summary>
        /// Converts the raw logs packed in a disk-log zip into the run folder id under outDir.
        /// </summary>
        public static void ConvertDiskLog(XmlElement logCfg, string zip, string id, string outDir)
        {
            var tmp = Path.Combine(Path.GetTempPath(), "DiskLog_" + Guid.NewGuid().ToString("N"));
            ZipFile.ExtractToDirectory(zip, tmp);
            try
            {
                var files = Directory.GetFiles(tmp, "*", SearchOption.AllDirectories).OrderBy(f => f).ToList();
                ExecLogConvert(files, null, null, outDir, false, id);
            }
            finally
            {
                Directory.Delete(tmp, true);
            }
        }

        /// <summary>
        /// Shows the conversion progress on the open log windows.
        /// </summary>
        public static void UpdateLogPrg(int prg)
        {
            foreach (var win in System.Windows.Application.Current.Windows.OfType<MainWindow>())
            {
                win.PrgBar.Value = prg;
                win.PrgTxt.Text = prg + "%";
            }
        }

        /// <summary>
        /// The position row as a camera state: Lat, Lng (degree), Alt (m) and the time of day of
        /// Utc in milliseconds.
        /// </summary>
        public static UObjCamState ToCamState(DataRow row)
        {
            var pos = new UObjCamState { Lat = (double)row["Lat"], Lng = (double)row["Lng"], Height = (double)row["Alt"] };
            pos.Member.TS = (uint)((DateTime)row["Utc"]).TimeOfDay.TotalMilliseconds;
            return pos;
        }

        public static void DumpToPos(IReadOnlyList<UObjCamState> posData, object fn)
        {
            using (var stream = new StreamWriter(fn.ToString()))
            {
                foreach (var row in posData)
                    stream.WriteLine(FormattableString.Invariant(
                        $"{row.UTC.Int32Sec},{row.UTC.NsSec},AUTO,{row.Lng},{row.Lat},{row.Height}"));
            }
        }

        public static void DumpToKml(IReadOnlyList<UObjCamState> posData, object fn)
        {
            var serializer = new Serializer();
            // ReSharper disable once RedundantNameQualifier
            var kml = new SharpKml.Dom.Kml();

            var docm = new Document
            {
                Name = Path.GetFileNameWithoutExtension(fn.ToString()),
                Open = true
            };

            Array.ForEach(posData.ToArray(), pt => docm.AddFeature(new Placemark
            {
                Geometry = new SharpKml.Dom.Point {Coordinate = new SharpKml.Base.Vector(pt.Lat, pt.Lng, pt.Height)}
            }));

            kml.Feature = docm;

            // Serializing before the file is opened means a serializer failure leaves any existing
            // file untouched.
            serializer.Serialize(kml);
            using (var fw = new StreamWriter(fn.ToString(), false))
            {
                fw.Write(serializer.Xml);
            }
        }
    }
}
