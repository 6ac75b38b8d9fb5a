using System;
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
            File.SetLastWriteTime(Path.Combine(_update, "upd-b.txt"), stamp);
            File.WriteAllLines(Path.Combine(_update, "UpdateFileInfo.txt"), new[] { "upd-a.txt$", "upd-b.txt$UpdSub" });

            UpdateHelper.UpdateSystem();

            Assert.Equal("new a", File.ReadAllText(Path.Combine(Base, "upd-a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(_sub, "upd-b.txt")));
            Assert.Equal(stamp, File.GetLastWriteTime(Path.Combine(_sub, "upd-b.txt")));
            Assert.Empty(Directory.GetFiles(_update));
        }

        [Fact]
        public void WaitAppExitReturnsForNamesThatAreNotRunning()
        {
            UpdateHelper.WaitAppExit("NoSuchProgramA,NoSuchProgramB");
        }
    }
}
