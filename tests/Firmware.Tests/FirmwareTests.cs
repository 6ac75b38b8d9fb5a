using System;
using System.IO;
using System.Linq;
using System.Threading;
using Component.TPLinkNS;
using Firmware;
using UAVSim;
using Xunit;

namespace Firmware.Tests
{
    public class FirmwareTests : IDisposable
    {
        private readonly string _mDir = Path.Combine(Path.GetTempPath(), "fw" + Guid.NewGuid().ToString("N"));

        public FirmwareTests() => Directory.CreateDirectory(_mDir);

        public void Dispose() => Directory.Delete(_mDir, true);

        private static byte[] Payload(int size) => Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();

        [Fact]
        public void DecodeStripsTheHeaderAndKeepsTheImage()
        {
            var image = Path.Combine(_mDir, "G5018.img");
            var bytes = new byte[512].Concat(Payload(1001)).ToArray();
            File.WriteAllBytes(image, bytes);

            var bin = FirmwareImage.DecodeImage(image);

            Assert.Equal(Path.Combine(_mDir, "G5018_encrypted.bin"), bin);
            // The odd last byte is dropped with the header.
            Assert.Equal(Payload(1000), File.ReadAllBytes(bin));
            Assert.Equal(bytes, File.ReadAllBytes(image));
        }

        [Fact]
        public void AnImageShorterThanItsHeaderDecodesToNothing()
        {
            var image = Path.Combine(_mDir, "short.img");
            File.WriteAllBytes(image, new byte[100]);

            Assert.Equal("", FirmwareImage.DecodeImage(image));
        }

        private static IapLoader Upload(Aircraft aircraft, byte[] payload)
        {
            var link = new TPLink("0", aircraft.Port.ToString());
            Assert.True(link.Open());
            var loader = new IapLoader(link, new BinaryReader(new MemoryStream(payload)));
            loader.Start();
            var until = DateTime.Now.AddSeconds(5);
            while (loader.Result == null && DateTime.Now < until) Thread.Sleep(10);
            link.Close();
            return loader;
        }

        [Fact]
        public void TheBootloaderTakesThePayloadInChunksAndVerifiesIt()
        {
            using (var aircraft = new Aircraft())
            {
                var payload = Payload(IapLoader.ChunkSize * 4 + 17);

                var loader = Upload(aircraft, payload);

                Assert.True(loader.Result);
                Assert.Equal(payload.Length, loader.Sent);
                Assert.Equal(payload, aircraft.Bootloader.Flash);
                Assert.Equal(1, aircraft.Bootloader.Updates);
            }
        }

        [Fact]
        public void AnImageLargerThanTheFlashIsRefused()
        {
            using (var aircraft = new Aircraft())
            {
                var loader = Upload(aircraft, new byte[Bootloader.Capacity + 1]);

                Assert.False(loader.Result);
                Assert.Equal(0, loader.Sent);
                Assert.Equal(0, aircraft.Bootloader.Updates);
            }
        }
    }
}
