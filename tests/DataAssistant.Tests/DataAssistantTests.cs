/*
 * Runs MediaCopy, DASetting and DiskRepair against files in a fresh temporary folder, which the
 * constructor creates for each test and Dispose deletes. MediaCopy is expected to copy only the
 * Camera folders under DCIM, DASetting to keep the last save folder in Setting.xml, and DiskRepair
 * to fix names that begin with a space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAssistant;
using Xunit;

namespace DataAssistant.Tests
{
    public class DataAssistantTests : IDisposable
    {
        private readonly string _mDir = Path.Combine(Path.GetTempPath(), "da" + Guid.NewGuid().ToString("N"));

        public DataAssistantTests() => Directory.CreateDirectory(_mDir);

        public void Dispose() => Directory.Delete(_mDir, true);

        private string Write(string relative, string text)
        {
            // The relative path is split on '/' and rejoined with Path.Combine, so the same
            // strings work with any platform's separator.
            var path = Path.Combine(new[] { _mDir }.Concat(relative.Split('/')).ToArray());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void CameraFoldersOfTheCardAreCopiedByteForByte()
        {
            Write("card/DCIM/100ABC/Camera/a.jpg", "photo a");
            Write("card/DCIM/100ABC/Camera/b.mp4", "video b");
            Write("card/DCIM/100ABC/Camera/sub/c.jpg", "photo c");
            Write("card/DCIM/101ABC/Camera/e.jpg", "");
            Write("card/DCIM/Other/x.jpg", "not a camera");
            var save = Path.Combine(_mDir, "save");
            var copy = new MediaCopy(text => { });

            // The key E names the card and becomes the first folder under the save path.
            copy.Start(new Dictionary<string, string> { { "E", Path.Combine(_mDir, "card") } }, save);
            // Join waits for the copy to end before anything is checked.
            copy.Join();

            var target = Path.Combine(save, "E", "100ABC");
            // c.jpg from the sub folder lands beside a.jpg and b.mp4, so the tree below Camera is
            // flattened into a folder named after the DCIM folder.
            Assert.Equal(new[] { "a.jpg", "b.mp4", "c.jpg" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("photo c", File.ReadAllText(Path.Combine(target, "c.jpg")));
            // An empty file counts as done but is not copied; other folders are not copied at all.
            Assert.False(File.Exists(Path.Combine(save, "E", "101ABC", "e.jpg")));
            Assert.False(Directory.Exists(Path.Combine(save, "E", "Other")));
            // FileSum and CopiedCount both count a, b, c and the empty e, but not the file outside
            // a Camera folder.
            Assert.Equal(4, copy.FileSum);
            Assert.Equal(4, copy.CopiedCount("E"));
            Assert.Equal(1.0, copy.Progress);
        }

        [Fact]
        public void TheLastSaveFolderComesBackFromSettingXml()
        {
            DASetting.Load();
            DASetting.LastFilePath = @"D:\PhotoData";
            DASetting.Save();
            // Clearing the value before Load shows that the restored value really comes from the
            // file.
            DASetting.LastFilePath = "";

            DASetting.Load();

            Assert.Equal(@"D:\PhotoData", DASetting.LastFilePath);
            Assert.True(File.Exists(Path.Combine(DASetting.SavePath, "Setting.xml")));
        }

        [Fact]
        public void RepairRenamesBrokenNamesAndDeletesOnlyTheClashingOne()
        {
            Write("disk/one/ a.jpg", "broken");
            Write("disk/one/a.jpg", "kept");
            Write("disk/two/ a.jpg", "renamed");
            Write("disk/ d/f.jpg", "in folder");

            // In one, " a.jpg" is deleted because a.jpg already exists; in two it is renamed; the
            // folder " d" becomes d and keeps its file.
            DiskRepair.DeleteRe(new List<string> { Path.Combine(_mDir, "disk") }, text => { });

            var disk = Path.Combine(_mDir, "disk");
            Assert.Equal(new[] { "a.jpg" }, Directory.GetFiles(Path.Combine(disk, "one")).Select(Path.GetFileName));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(disk, "one", "a.jpg")));
            Assert.Equal("renamed", File.ReadAllText(Path.Combine(disk, "two", "a.jpg")));
            Assert.Equal("in folder", File.ReadAllText(Path.Combine(disk, "d", "f.jpg")));
        }
    }
}
