/*
 * Exercises UpdateHelper, which replaces live files with copies staged in an Update folder under
 * the application base directory and can wait for named programs to exit. UpdateFileInfo.txt in
 * that folder lists the staged files, one "name$subfolder" entry per line. Dispose deletes the
 * Update and UpdSub folders and the root upd-a.txt, so every test starts from an empty base
 * directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Launcher.Tests
{
    public class UpdateTests : IDisposable
    {
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _update = Path.Combine(Base, "Update");
        // The folder is joined to the base directory as text, as the updater writes it.
        private readonly string _sub = Base + "UpdSub";

        public void Dispose()
        {
            foreach (var dir in new[] { _update, _sub })
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            // File.Delete does not throw when the file is absent, so this cleanup also succeeds
            // after tests that never created it.
            File.Delete(Path.Combine(Base, "upd-a.txt"));
        }

        [Fact]
        public void AStagedUpdateMovesEachFileToItsFolderAndEmptiesUpdate()
        {
            Directory.CreateDirectory(_update);
            Directory.CreateDirectory(_sub);
            File.WriteAllText(Path.Combine(Base, "upd-a.txt"), "old");
            File.WriteAllText(Path.Combine(_sub, "upd-b.txt"), "old");
            File.WriteAllText(Path.Combine(_update, "upd-a.txt"), "new a");
            File.WriteAllText(Path.Combine(_update, "upd-b.txt"), "new b");
            var stamp = new DateTime(2020, 5, 1, 12, 0, 0);
            // A fixed timestamp on the staged file lets the test check that the replacement keeps
            // the staged file's last write time.
            File.SetLastWriteTime(Path.Combine(_update, "upd-b.txt"), stamp);
            // Each entry is the file name, a dollar sign, then its folder under the base
            // directory. An empty folder part places the file in the base directory itself.
            File.WriteAllLines(Path.Combine(_update, "UpdateFileInfo.txt"), new[] { "upd-a.txt$", "upd-b.txt$UpdSub" });

            UpdateHelper.UpdateSystem();

            Assert.Equal("new a", File.ReadAllText(Path.Combine(Base, "upd-a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(_sub, "upd-b.txt")));
            Assert.Equal(stamp, File.GetLastWriteTime(Path.Combine(_sub, "upd-b.txt")));
            // Only files are checked, so the list file and the staged copies must all be gone, but
            // the folder itself may remain.
            Assert.Empty(Directory.GetFiles(_update));
        }

        [Fact]
        public void AFailedReplaceKeepsTheOldFileAndTheList()
        {
            Directory.CreateDirectory(_update);
            File.WriteAllText(Path.Combine(Base, "upd-a.txt"), "old");
            File.WriteAllText(Path.Combine(_update, "upd-a.txt"), "new a");
            File.WriteAllLines(Path.Combine(_update, "UpdateFileInfo.txt"), new[] { "upd-a.txt$" });

            // The staged file held open without sharing cannot be copied.
            using (new FileStream(Path.Combine(_update, "upd-a.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                UpdateHelper.UpdateSystem();

            Assert.Equal("old", File.ReadAllText(Path.Combine(Base, "upd-a.txt")));
            // When a copy fails, the old file stays and the list stays too, so the staged files
            // are still recorded afterwards.
            Assert.True(File.Exists(Path.Combine(_update, "UpdateFileInfo.txt")));
            Assert.True(File.Exists(Path.Combine(_update, "upd-a.txt")));
        }

        [Fact]
        public void WaitAppExitBlocksUntilTheNamedProgramHasExited()
        {
            // A random eight-character name keeps the wait from matching any other running
            // process.
            var name = "w" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var path = Path.Combine(Path.GetTempPath(), name);
            // The copied sleep binary runs for one second under the random name, which ties this
            // test to a host that has /bin/sleep.
            File.Copy("/bin/sleep", path);
            var process = Process.Start(path, "1");

            // The unknown first name is expected to be passed over. The call is expected to return
            // only after the second program ends, which HasExited then confirms.
            UpdateHelper.WaitAppExit("NoSuchProgram," + name);

            Assert.True(process.HasExited);
            File.Delete(path);
        }
    }
}
