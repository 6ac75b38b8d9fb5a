/*
 * Checks that firmware read from a .bin file is cut into indexed chunks of CodePayload.ChunkSize
 * and joined back into one frame, with the version taken from the file name.
 */
using System.IO;
using System.Linq;
using CameraControl;
using Xunit;

namespace CameraControl.Tests
{
    public class GetBinDataTests
    {
        [Fact]
        public void FirmwareIsCutIntoIndexedChunksAndJoinedPerFrame()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var path = Path.Combine(dir, "TiltCam_v1.25.bin");
            var image = Enumerable.Range(1, 30).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, image);

            // The version 1.25 comes from the _v1.25 part of the file name.
            var chunks = GetBinData.ReadData(path, out var ver);

            Assert.Equal(1.25, ver);
            Assert.Equal(new[] { 0, 1, 2 }, chunks.Select(c => c.Index));
            Assert.All(chunks, c => Assert.Equal(CodePayload.ChunkSize, c.RawDataBytes.Length));
            var joined = CodePayload.Instance.CreateData(chunks);
            Assert.Equal(0, joined.Index);
            // The 30 bytes gave three chunks, and the join pads them with 6 zero bytes. So the
            // three chunks hold 36 bytes, 12 each.
            Assert.Equal(image.Concat(new byte[6]), joined.RawDataBytes);

            File.WriteAllBytes(path, new byte[0]);
            Assert.Null(GetBinData.ReadData(path, out ver));
            // An empty file gives no chunks but still reports the version from the name.
            Assert.Equal(1.25, ver);

            var other = Path.Combine(dir, "TiltCam_v1.25.hex");
            File.WriteAllBytes(other, image);
            Assert.Null(GetBinData.ReadData(other, out ver));
            // A .hex file gives no chunks and version -1.
            Assert.Equal(-1, ver);
            Directory.Delete(dir, true);
        }
    }
}
