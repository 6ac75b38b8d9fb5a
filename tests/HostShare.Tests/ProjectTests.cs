/*
 * Runs one project through its whole life in a throwaway folder made the current directory:
 * create, export to a zip, delete, import, copy with its POS data, rename, and last the rename the
 * card uses. The steps depend on each other, since each one works on the folders the step before
 * it left. The original directory is put back and the folder removed whatever happens.
 */
using System;
using System.IO;
using System.IO.Compression;
using Component.Survey;
using HostShare.Mission;
using Xunit;

namespace HostShare.Tests
{
    /// <summary>
    /// The project browser's operations on the project folders PrjAdmin keeps. PrjAdmin works in
    /// the current folder, so the test runs in a folder of its own, apart from the others.
    /// </summary>
    [Collection("HostConfig")]
    public class ProjectTests
    {
        [Fact]
        public void ExportsDeletesImportsAndCopiesAProject()
        {
            // The working directory belongs to the whole process, so it is saved here and restored
            // in the finally block for the tests that run after this one.
            var cwd = Directory.GetCurrentDirectory();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "init", "参数设置"));
            Directory.SetCurrentDirectory(dir);
            try
            {
                File.WriteAllText("init/参数设置/相机号设置.csv", "相机号,相机名称\n");
                File.WriteAllText("init/参数设置/无人机参数设置.csv", "机型\n");
                PrjAdmin.Create("工程A").Save();
                var zip = Path.Combine(dir, "A.zip");
                External.ExportPrj(zip, PrjAdmin.Find("工程A"));

                External.DelPrj("工程A");
                Assert.Null(External.GetPrjConfig("工程A"));
                Assert.True(External.ImportPrj(zip));
                // Importing the same zip a second time is refused, because the project it holds
                // exists again.
                Assert.False(External.ImportPrj(zip));
                Assert.NotNull(PrjAdmin.Find("工程A"));

                External.OpenPrj("工程A");
                // GetPrjPath ends with a separator, so the POS folder and its zip sit directly
                // inside the project folder.
                Directory.CreateDirectory(External.GetPrjPath("工程A") + "POS");
                using (var pos = ZipFile.Open(External.GetPrjPath("工程A") + "POS/1.log.zip", ZipArchiveMode.Create))
                    pos.CreateEntry("1.log");
                Assert.False(External.GetPrjConfig("工程A").PosDowned);
                // PosDowned is false before the migration; after the migration and the copy it
                // reads true on 工程B, so the flag is kept in the files CopyTree copies.
                External.MigratePosinfo(External.GetPrjPath("工程A"));
                External.CopyTree(External.GetPrjPath("工程A"), External.GetPrjPath("工程B"));
                // RenamePrj fits the copy to its new folder: the .prj file takes the folder's name
                // and the project gets a Guid of its own.
                External.RenamePrj("工程B");

                Assert.True(External.GetPrjConfig("工程B").PosDowned);
                Assert.True(File.Exists(External.GetPrjPath("工程B") + "工程B.prj"));
                Assert.False(File.Exists(External.GetPrjPath("工程B") + "工程A.prj"));
                Assert.NotEqual(PrjAdmin.Find("工程A").Guid, PrjAdmin.Find("工程B").Guid);

                // The card's rename: a refused name leaves the folder, a free one moves it.
                var refused = new System.Collections.Generic.List<string>();
                Assert.Equal("工程B", External.SetPrjName("工程B", "工程?C", "*><\"?/|", refused.Add));
                Assert.Equal("工程B", External.SetPrjName("工程B", "工程A", "*><\"?/|", refused.Add));
                Assert.Equal("工程B", External.SetPrjName("工程B", " ", "*><\"?/|", refused.Add));
                // Three names are turned down but only two reach the callback, so one of them is
                // refused without a report.
                Assert.Equal(2, refused.Count);
                Assert.True(Directory.Exists(External.GetPrjPath("工程B")));
                // The new name is trimmed before use, and the project folder moves with it.
                Assert.Equal("工程C", External.SetPrjName("工程B", " 工程C ", "*><\"?/|", refused.Add));
                Assert.False(Directory.Exists(External.GetPrjPath("工程B")));
                Assert.True(File.Exists(External.GetPrjPath("工程C") + "工程C.prj"));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
        }
    }
}
