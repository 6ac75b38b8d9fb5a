/*
 * Tests the updater's FileUtils copy, clear and delete helpers on a small tree that is built for
 * each test in its own temporary folder and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Updater.Tests
{
    public class FileUtilsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit makes one instance per test, so tests never share a
        /// tree.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "FileUtilsTests" + Guid.NewGuid().ToString("N"));

        public FileUtilsTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "src", "sub"));
            File.WriteAllText(Path.Combine(_dir, "src", "a.txt"), "a");
            File.WriteAllText(Path.Combine(_dir, "src", "keep.txt"), "k");
            File.WriteAllText(Path.Combine(_dir, "src", "sub", "keep.txt"), "s");
            // a.txt is made read-only, so the helpers also have to copy and remove a read-only
            // file.
            File.SetAttributes(Path.Combine(_dir, "src", "a.txt"), FileAttributes.ReadOnly);
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Paths relative to dir (the +1 drops the separator), sorted ordinally so the comparison
        /// does not depend on the order the file system lists them in.
        /// </summary>
        private static string[] Tree(string dir) =>
            Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f, StringComparer.Ordinal).ToArray();

        [Fact]
        public void CopyDirectory_CopiesTheTreeSkippingTopLevelNamesAndRefusesToOverwrite()
        {
            var des = Path.Combine(_dir, "des");
            // The skip list matches top-level names only: src/keep.txt is left out, but
            // sub/keep.txt is copied.
            Assert.True(FileUtils.CopyDirectory(Path.Combine(_dir, "src"), des, false, new List<string> { "keep.txt" }));
            Assert.Equal(new[] { "a.txt", Path.Combine("sub", "keep.txt") }, Tree(des));

            // Copying onto existing files without overwrite returns false and with overwrite
            // succeeds; a missing source returns false.
            Assert.False(FileUtils.CopyDirectory(Path.Combine(_dir, "src"), des, false));
            Assert.True(FileUtils.CopyDirectory(Path.Combine(_dir, "src"), des, true));
            Assert.False(FileUtils.CopyDirectory(Path.Combine(_dir, "none"), des, true));
        }

        [Fact]
        public void ClearFolder_KeepsSkippedTopLevelFilesAndRemovesTheRest()
        {
            FileUtils.ClearFolder(Path.Combine(_dir, "src"), new List<string> { "keep.txt" });
            Assert.Equal(new[] { "keep.txt" }, Directory.GetFileSystemEntries(Path.Combine(_dir, "src")).Select(Path.GetFileName));
        }

        [Fact]
        public void DeleteFolder_EmptiesTheFolder()
        {
            FileUtils.DeleteFolder(_dir);
            // DeleteFolder removes the contents but keeps the folder itself, which Dispose then
            // deletes.
            Assert.Empty(Directory.GetFileSystemEntries(_dir));
        }
    }
}
