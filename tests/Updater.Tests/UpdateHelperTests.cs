/*
 * Drives the updater's UpdateHelper through a full check: building and repairing the local update
 * config, fetching the server's update list, choosing the changed files, and staging the download
 * with a backup of the files it replaces. Every UpdateHelper call runs inside Program, one
 * application domain shared by all tests, so the helper's static state lives there and is read
 * back through Get. Prepare runs the steps in the order CheckUpdate would. Each test starts with a
 * fresh WebUrl.config and no config file, and Dispose removes what the run created.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Xunit;

namespace Updater.Tests
{
    // Runs calls in an application domain whose base folder ends with a separator, as a started program's does (the
    // code joins BaseDirectory + SavePath); under Mono the test runner's own domain has no trailing separator.
    public class ProgramDomain : MarshalByRefObject
    {
        /// <summary>
        /// The class is a MarshalByRefObject, so calls reach it through a proxy: the delegate runs
        /// inside the other domain, and Get's result is carried back to the caller.
        /// </summary>
        public void Run(Action call) => call();

        public object Get(Func<object> value) => value();
    }

    // The test folder stands for the program folder; WebUrl.config points the update server at a loopback
    // HttpListener serving a temporary folder. CheckUpdate runs while that server is still down, because past a
    // reachable server it calls wininet (Windows only); the fetch and the diff are then called as CheckUpdate calls them.
    public class UpdateHelperTests : IDisposable
    {
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Static, so one domain serves every test and UpdateHelper's static fields carry over
        /// between them; this is why Prepare resets DownloadSize.
        /// </summary>
        private static readonly ProgramDomain Program = (ProgramDomain)AppDomain.CreateDomain("Updater", null,
                new AppDomainSetup { ApplicationBase = Base.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar })
            .CreateInstanceAndUnwrap(typeof(ProgramDomain).Assembly.FullName, typeof(ProgramDomain).FullName);
        /// <summary>
        /// The write time of local files; server rows carry either this time or one minute later.
        /// </summary>
        private static readonly DateTime LocalTime = new DateTime(2021, 5, 6, 7, 8, 0);
        private readonly string _serverDir = Path.Combine(Path.GetTempPath(), "UpdaterTests" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;

        public UpdateHelperTests()
        {
            // Binding port 0 lets the system pick a free port, which is read and then released for
            // the HttpListener to take.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            File.WriteAllText(Path.Combine(Base, "WebUrl.config"), "<Config><UpdateUrl>" + _url + "</UpdateUrl></Config>");
            // With the config deleted, CheckUpdate has to build it anew in every test.
            File.Delete(UpdateHelper.CfgUpdate);
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            foreach (var dir in new[] { _serverDir, Path.Combine(Base, "UpdTest"), Path.Combine(Base, "Update"), UpdateHelper.HisUpdatePath })
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            File.Delete(UpdateHelper.CfgUpdate);
            File.Delete(Path.Combine(Base, "WebUrl.config"));
        }

        /// <summary>
        /// Reads inside the program domain, where UpdateHelper's statics hold the results; reading
        /// them here would see this domain's own copies.
        /// </summary>
        private static T Get<T>(Func<object> value) => (T)Program.Get(value);

        private static string Node(string name)
        {
            var doc = new XmlDocument();
            doc.Load(UpdateHelper.CfgUpdate);
            return doc.DocumentElement[name]?.InnerText;
        }

        private static string Row(string name, string path, string ver, string time, string checkTime, string length) =>
            $"<CusFileInfo><FileName>{name}</FileName><SavePath>{path}</SavePath><FileVersion>{ver}</FileVersion>" +
            $"<LastWriteTime>{time}</LastWriteTime><IsCheckTime>{checkTime}</IsCheckTime><FileLength>{length}</FileLength></CusFileInfo>";

        private static void Write(string path, string text, DateTime? time = null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            if (time != null) File.SetLastWriteTime(path, time.Value);
        }

        // Local program as installed, server up with version 2300, server list fetched and compared.
        private void Prepare()
        {
            Program.Run(UpdateHelper.CheckUpdate);
            // The local copies all have LocalTime. The server lists timed.txt one minute newer and
            // kept.txt at the same time, both with IsCheckTime true.
            foreach (var name in new[] { "same.txt", "timed.txt", "kept.txt" })
                Write(Path.Combine(Base, "UpdTest", name), "old", LocalTime);
            // The manifest is served at the path GetUpdateInfo. FindUpdateFiles adds up its
            // FileLength values, and evil.txt's SavePath leads above the program folder.
            Write(Path.Combine(_serverDir, "GetUpdateInfo"), "<NewDataSet><LatestVersion><Ver>2300</Ver><Content>新版本</Content>" +
                "<CopterVer>1</CopterVer><VtolVer>5400</VtolVer><VtolCur>V2.3</VtolCur><VtolLowest>V2.2</VtolLowest></LatestVersion>" +
                Row("same.txt", "UpdTest", "2021.05.06.07.08", "2021-05-06T07:09:00", "false", "1") +
                Row("timed.txt", "UpdTest", "2021.05.06.07.08", "2021-05-06T07:09:00", "true", "5") +
                Row("kept.txt", "UpdTest", "2021.05.06.07.08", "2021-05-06T07:08:00", "true", "1") +
                Row("new.txt", "UpdTest", "1.0", "2021-05-06T07:09:00", "false", "3000000000") +
                Row("evil.txt", "../..", "1.0", "2021-05-06T07:09:00", "false", "1") + "</NewDataSet>");
            Write(Path.Combine(_serverDir, "UpdTest", "timed.txt"), "new-t");
            Write(Path.Combine(_serverDir, "UpdTest", "new.txt"), "new-n");

            _listener.Prefixes.Add(_url + "/");
            _listener.Start();
            // Serves each request from _serverDir by its unescaped path, or 404 for a missing
            // file; once Dispose stops the listener, GetContext throws and the catch ends the
            // thread.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = _listener.GetContext();
                        var file = Path.Combine(_serverDir, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/'));
                        if (File.Exists(file))
                        {
                            var bytes = File.ReadAllBytes(file);
                            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        }
                        else ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            Program.Run(UpdateHelper.GetUpdateInfo);
            // FindUpdateFiles adds to DownloadSize, whose value survives earlier tests in the
            // domain, so it is zeroed first.
            Program.Run(() => UpdateHelper.DownloadSize = 0);
            Program.Run(UpdateHelper.FindUpdateFiles);
        }

        [Fact]
        public void CheckUpdate_CreatesConfigFromSettingAndLeavesAnIntactOneAlone()
        {
            Program.Run(UpdateHelper.CheckUpdate);
            // The first run builds the config from built-in values plus the URL from
            // WebUrl.config.
            Assert.Equal(new[] { "2253", _url, "Launcher", "5351" }, new[] { Node("CurVersion"), Node("UpdateURL"), Node("SystemMain"), Node("VtolVer") });
            Assert.Equal("2253", Get<string>(() => UpdateHelper.LocalVersion));
            Assert.Equal(_url, Get<string>(() => UpdateHelper.UpdateUrl));

            var doc = new XmlDocument();
            doc.Load(UpdateHelper.CfgUpdate);
            doc.DocumentElement["VtolVer"].InnerText = "6000";
            doc.Save(UpdateHelper.CfgUpdate);
            // Back-dating the file lets the assertions show that CheckUpdate reads the edited
            // VtolVer but leaves an intact config unwritten.
            File.SetLastWriteTime(UpdateHelper.CfgUpdate, LocalTime);
            Program.Run(UpdateHelper.CheckUpdate);
            Assert.Equal("6000", Get<string>(() => UpdateHelper.VtolVer));
            Assert.Equal(LocalTime, File.GetLastWriteTime(UpdateHelper.CfgUpdate));
        }

        [Fact]
        public void CheckUpdate_RepairsABrokenConfig()
        {
            // A root other than Config is rebuilt. A Config with an empty CurVersion has AppName,
            // UpdateURL and SystemMain reset, and gets its missing CopterVer, VtolVer and Content
            // added.
            File.WriteAllText(UpdateHelper.CfgUpdate, "<Other />");
            Program.Run(UpdateHelper.CheckUpdate);
            Assert.Equal("2253", Node("CurVersion"));

            File.WriteAllText(UpdateHelper.CfgUpdate, "<Config><AppName>x</AppName><CurVersion /><UpdateURL>http://other</UpdateURL><SystemMain>x</SystemMain></Config>");
            Program.Run(UpdateHelper.CheckUpdate);
            Assert.Equal(new[] { "iFly航测助手V4", "2253", _url, "Launcher", "0", "5351", "" },
                new[] { "AppName", "CurVersion", "UpdateURL", "SystemMain", "CopterVer", "VtolVer", "Content" }.Select(Node));
        }

        [Fact]
        public void FindUpdateFiles_ListsChangedFilesInsideTheProgramFolder()
        {
            Prepare();
            // 2300 is above the local 2253, so IsShow is true. The size is 3000000000 for new.txt
            // plus 5 for timed.txt, 3000000005, which is past int range and comes back as a long.
            Assert.Equal(new object[] { "2300", true, "V2.3", 3000000005L },
                Get<object[]>(() => new object[] { UpdateHelper.LatestVersion, UpdateHelper.IsShow, UpdateHelper.VtolCur, UpdateHelper.DownloadSize }));
            // timed.txt is listed because its server time is newer, and new.txt because it is
            // absent locally; same.txt, kept.txt and evil.txt are not listed.
            Assert.Equal(new[] { "timed.txt", "new.txt" }, Get<object[]>(() => UpdateHelper.DtUpdateFiles.Rows.Cast<DataRow>().Select(r => r["FileName"]).ToArray()));
        }

        [Fact]
        public void DownloadUpdate_StagesFilesBacksUpAndStoresTheVersion()
        {
            Prepare();
            // A file left in Update from an earlier run must be gone after DownloadUpdate.
            Write(Path.Combine(Base, "Update", "stale.txt"), "x");
            Program.Run(UpdateHelper.DownloadUpdate);

            var update = Path.Combine(Base, "Update");
            Assert.Equal(new[] { "UpdateFileInfo.txt", "new.txt", "timed.txt" }, Directory.GetFiles(update).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("new-t", File.ReadAllText(Path.Combine(update, "timed.txt")));
            // The staged file takes the server row's LastWriteTime, not the time of the download.
            Assert.Equal(new DateTime(2021, 5, 6, 7, 9, 0), File.GetLastWriteTime(Path.Combine(update, "timed.txt")));
            // Each staged file is recorded as name$SavePath, in list order.
            Assert.Equal(new[] { "timed.txt$UpdTest", "new.txt$UpdTest" }, File.ReadAllLines(Path.Combine(update, "UpdateFileInfo.txt")));
            // The replaced local file is backed up under the old version number, and the config
            // then takes the server's version values.
            Assert.Equal("old", File.ReadAllText(Path.Combine(UpdateHelper.HisUpdatePath, "2253", "UpdTest", "timed.txt")));
            Assert.Equal(new[] { "2300", "1", "5400" }, new[] { Node("CurVersion"), Node("CopterVer"), Node("VtolVer") });
        }

        [Fact]
        public void DownloadUpdate_MissingServerFileStagesNoList()
        {
            Prepare();
            File.Delete(Path.Combine(_serverDir, "UpdTest", "new.txt"));
            // The WebException crosses back from the program domain; no list is written and
            // CurVersion stays 2253.
            Assert.Throws<WebException>(() => Program.Run(UpdateHelper.DownloadUpdate));
            Assert.False(File.Exists(Path.Combine(Base, "Update", "UpdateFileInfo.txt")));
            Assert.Equal("2253", Node("CurVersion"));
        }
    }
}
