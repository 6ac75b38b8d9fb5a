/*
 * Checks the host's shared services one at a time: plug-in discovery, logging, the tip and command
 * message events, licence checking and KML export. Each test instance gets its own temporary
 * folder. The constructor creates it and Dispose deletes it with its contents, since xUnit makes a
 * new instance for every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Component.GIS;
using HostShare.Service;
using NLog;
using Xunit;

namespace HostShare.Tests
{
    public class ServiceTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ServiceTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void FindGivesTheHostTheFileNamesOfItsParts()
        {
            File.WriteAllText(Path.Combine(_dir, "Planner.exe"), "");
            File.WriteAllText(Path.Combine(_dir, "Planner.dll"), "");
            // Only names matching the pattern come back, and without their folder; the .dll beside
            // the .exe is left out.
            Assert.Equal(new[] { "Planner.exe" }, PluginService.Find(_dir, "*.exe"));
        }

        [Fact]
        public void ScanPassesOverExeFilesAndAssembliesWithoutAPlugIn()
        {
            // A plug-in itself can't be loaded here: IPlugIn's members are WPF types, which Mono
            // lacks. A managed .dll with no IDllPlugin type, a .dll and a .exe that are no
            // assembly at all (loading them would throw) are all passed over.
            File.Copy(typeof(Newtonsoft.Json.JsonConvert).Assembly.Location, Path.Combine(_dir, "Lib.dll"));
            File.WriteAllText(Path.Combine(_dir, "Native.dll"), "not an assembly");
            File.WriteAllText(Path.Combine(_dir, "Other.exe"), "not an assembly");
            int before = PluginService.PlugInsList.Count;

            PluginService.Scan(_dir);

            // Scan adds nothing for any of the three files, so the plug-in count stays what it
            // was.
            Assert.Equal(before, PluginService.PlugInsList.Count);
        }

        [Fact]
        public void WriteLogWritesTheLevelsTheCallersName()
        {
            // A fresh id marks this run's lines, so lines already in the same day's log file
            // cannot satisfy the checks.
            string id = Guid.NewGuid().ToString("N");
            LogHelper.WriteLog(LogHelper.LogType.Warning, "warn " + id);
            LogHelper.WriteLog(LogHelper.LogType.ERROR, "err " + id, new InvalidOperationException("boom"));
            LogHelper.Instance().Log(LogHelper.LogType.Operate, "op " + id);
            // NLog may hold writes back; Flush makes them reach the file before it is read.
            LogManager.Flush();

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // The file is opened sharing read and write, so it can be read while the logger still
            // has it open.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string text = reader.ReadToEnd();
                // Each log type maps to a level word: Warning to WARN, ERROR to ERROR followed by
                // the exception's message, and Operate to INFO.
                Assert.Contains("WARN warn " + id, text);
                Assert.Contains("ERROR err " + id, text);
                Assert.Contains("boom", text);
                Assert.Contains("INFO op " + id, text);
            }
        }

        [Fact]
        public void TermRaisesTheTipLevelsAndCopiesLogLinesToCommands()
        {
            var tips = new List<string>();
            var cmds = new List<string>();
            Term.TipMsgHandler onTip = (msg, level) => { lock (tips) tips.Add(msg + level); };
            Term.MsgOutHandler onCmd = (msg, newline) => { lock (cmds) cmds.Add(msg); };
            Term.TipMsgEvent += onTip;
            Term.CmdMsgEvent += onCmd;
            try
            {
                Term.TipMsg("i");
                Term.TipOk("o");
                Term.TipWarn("w");
                Term.TipError("e");
                Term.LogMsg("log line");
            }
            finally
            {
                Term.TipMsgEvent -= onTip;
                Term.CmdMsgEvent -= onCmd;
            }

            // TipMsg, TipOk, TipWarn and TipError raise levels 0 to 3. Only two-character entries
            // are compared, which leaves out any longer tips the event carries in the meantime.
            Assert.Equal(new[] { "i0", "o1", "w2", "e3" }, tips.Where(t => t.Length == 2));
            // The text given to LogMsg reaches the command event as well.
            Assert.Contains("log line", cmds);
        }

        [Fact]
        public void AHostWithoutLicenceIsRefused()
        {
            ConfigurationManager.Verify = "";
            Assert.False(Authorize.Verify(false));
        }

        [Fact]
        public void TraceExportsAsOneLineStringReplacingTheOldFile()
        {
            string file = Path.Combine(_dir, "UAVTrace.kml");
            File.WriteAllText(file, "old");

            // AbsPos takes longitude first, and the KML coordinates keep that order: (120.1, 30.2,
            // 50) is written as 120.1,30.2,50.
            new OperationKML(file).ManufactureKML(new List<AbsPos> { new AbsPos(120.1, 30.2, 50), new AbsPos(120.3, 30.4, 60) });

            XNamespace ns = "http://www.opengis.net/kml/2.2";
            var line = XDocument.Load(file).Descendants(ns + "LineString").Single();
            Assert.Equal("absolute", line.Element(ns + "altitudeMode").Value);
            Assert.Equal(new[] { "120.1,30.2,50", "120.3,30.4,60" },
                line.Element(ns + "coordinates").Value.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            // ManufactureKML rewrites the named file in place, leaving no second file beside the
            // old one.
            Assert.Single(Directory.GetFiles(_dir));
        }

        [Fact]
        public void ExportNumbersTheNameAfterTheExtensionWhenTaken()
        {
            string file = Path.Combine(_dir, "a.kml");
            File.WriteAllText(file, "");
            File.WriteAllText(file + "(1)", "");
            var kml = new OperationKML(file);

            kml.ExportKMLFile();

            // a.kml and a.kml(1) are both taken, so the export counts on to a.kml(2), with the
            // number placed after the extension.
            Assert.Equal(file + "(2)", kml.FileName);
        }
    }
}
