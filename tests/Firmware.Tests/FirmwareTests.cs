/*
 * Covers the firmware tool in three parts. DecodeImage strips an image's header into a .bin file,
 * IapLoader uploads a payload to the Aircraft's bootloader over a TPLink, and WinTransact reads
 * and writes board settings. The upload and transaction helpers open a link to the Aircraft's
 * port, start the work, wait for it to end and close the link. The tests then compare the board's
 * state with what was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Component.GD32;
using Component.Share;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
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

        /// <summary>
        /// Byte i is i * 7 truncated to a byte, so a payload is easy to tell apart from zeros.
        /// </summary>
        private static byte[] Payload(int size) => Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();

        [Fact]
        public void DecodeStripsTheHeaderAndKeepsTheImage()
        {
            var image = Path.Combine(_mDir, "G5018.img");
            // A 512-byte header is followed by 1001 payload bytes.
            var bytes = new byte[512].Concat(Payload(1001)).ToArray();
            File.WriteAllBytes(image, bytes);

            var bin = FirmwareImage.DecodeImage(image);

            // The output is written next to the image and named after it with _encrypted.bin.
            Assert.Equal(Path.Combine(_mDir, "G5018_encrypted.bin"), bin);
            // The odd last byte is dropped with the header.
            Assert.Equal(Payload(1000), File.ReadAllBytes(bin));
            // The image file itself is left unchanged.
            Assert.Equal(bytes, File.ReadAllBytes(image));
        }

        [Fact]
        public void AnImageShorterThanItsHeaderDecodesToNothing()
        {
            var image = Path.Combine(_mDir, "short.img");
            File.WriteAllBytes(image, new byte[100]);

            // A 100-byte image is shorter than the 512-byte header, so the result is an empty
            // path.
            Assert.Equal("", FirmwareImage.DecodeImage(image));
        }

        private static IapLoader Upload(Aircraft aircraft, byte[] payload)
        {
            var link = new TPLink("0", aircraft.Port.ToString());
            Assert.True(link.Open());
            var loader = new IapLoader(link, new BinaryReader(new MemoryStream(payload)));
            loader.Start();
            // This polls for up to five seconds; Result stays null until the loader ends.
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
                // Four full chunks plus 17 bytes, so the last chunk is short.
                var payload = Payload(IapLoader.ChunkSize * 4 + 17);

                var loader = Upload(aircraft, payload);

                Assert.True(loader.Result);
                Assert.Equal(payload.Length, loader.Sent);
                Assert.Equal(payload, aircraft.Bootloader.Flash);
                // One upload counts as exactly one update.
                Assert.Equal(1, aircraft.Bootloader.Updates);
            }
        }

        [Fact]
        public void AnImageLargerThanTheFlashIsRefused()
        {
            using (var aircraft = new Aircraft())
            {
                // One byte over Capacity is refused before any byte is sent.
                var loader = Upload(aircraft, new byte[Bootloader.Capacity + 1]);

                Assert.False(loader.Result);
                Assert.Equal(0, loader.Sent);
                Assert.Equal(0, aircraft.Bootloader.Updates);
            }
        }

        /// <summary>
        /// Runs the transaction; onStep sees each step's end. The bytes of the last read are returned.
        /// </summary>
        private static byte[] Run(WinTransact trans, Action<WinTransact> onStep)
        {
            var done = new ManualResetEventSlim();
            trans.DoneMsg += t => done.Set();
            // Reentry calls are filtered out, so onStep sees each step only once, at its end.
            trans.SetMsg(t => { if (!((WinTransact)t).IsReentry) onStep((WinTransact)t); }).Start();
            Assert.True(done.Wait(10000));
            return trans.ByteRet;
        }

        [Fact]
        public void SettingsAreWrittenInChunksAndReadBackWithTheirCrc()
        {
            using (var aircraft = new Aircraft())
            {
                var link = new TPLink("0", aircraft.Port.ToString());
                Assert.True(link.Open());
                var board = Run(WinTransact.Create("RS", link), t => { });
                // The first two 8-byte records of the board's reply are parsed into settings.
                var before = new[] { 0, 1 }.Select(i => new UObjSetting(new MemoryStream(board, i * 8, 8))).ToArray();
                var def = Path.Combine(_mDir, "a.def");
                // Each value is written with its lowest bit flipped, so the read-back can show
                // that the write took effect.
                File.WriteAllLines(def, before.Select(b => $"0x{b.UObjID:X8} {b.Value ^ 1}"));
                var admin = UObjAdmin.Create();
                admin.GetUObjList(def);
                // The chunk size is taken from the link's IP info.
                admin.Setization(link.GetIPInfo().Settings.ChunkSize);
                // Starting at 9 and 0 shows that GetResult set both values.
                uint state = 9, taken = 0;

                var back = Run(WinTransact.Create("CS", link).FmtData(0, 7u, admin.ChunkSize, admin.Offset, admin.Data).Append(0, (ushort)1).HitStop(),
                    t => { if (t.CurStep == 0) { t.GetResult(0, out state, out taken); t.Start(); } });
                link.Close();

                Assert.Equal(0u, state);
                Assert.Equal(2u, taken);
                // The read-back carries its CRC, so a CRC16 over all of it comes to 0.
                Assert.Equal(0, CRC16.Calc(back, 0, back.Length));
                var after = new[] { 0, 1 }.Select(i => new UObjSetting(new MemoryStream(back, i * 8, 8))).ToArray();
                Assert.Equal(before.Select(b => b.UObjID), after.Select(a => a.UObjID));
                Assert.Equal(before.Select(b => b.Value ^ 1), after.Select(a => a.Value));
            }
        }

        [Fact]
        public void TheSettingsReadBackLoadFromALbinFileWithTheBoardsValues()
        {
            using (var aircraft = new Aircraft())
            {
                var kp = UObjAdmin.FieldId(aircraft.Objects.GetUObj<UObjPIDSetting>(), "Kp");
                aircraft.Objects.SetValue(kp, 0.5);
                var link = new TPLink("0", aircraft.Port.ToString());
                Assert.True(link.Open());
                var back = Run(WinTransact.Create("RS", link), t => { });
                link.Close();

                // 打开 saves the records less their CRC; the settings window's loader reads them.
                var file = Path.Combine(_mDir, "back.lbin");
                File.WriteAllBytes(file, FirmwareImage.SettingRecords(back));
                var admin = UObjAdmin.Create();
                admin.GetUObjList(file);
                // Each record is 8 bytes once the two CRC bytes are removed.
                Assert.Equal((back.Length - 2) / 8, admin.Objs.Count);
                var setting = admin.Objs.Cast<UObjSetting>().Single(o => o.UObjID == kp);
                // Value holds the float's bits, so it is converted back through its bytes.
                Assert.Equal(0.5f, BitConverter.ToSingle(BitConverter.GetBytes(setting.Value), 0));

                back[0] ^= 1;
                // A changed byte breaks the CRC, and SettingRecords then gives null.
                Assert.Null(FirmwareImage.SettingRecords(back));
            }
        }

        [Fact]
        public void ABoardThatDoesNotAnswerEndsTheTransactionAtStep77()
        {
            var aircraft = new Aircraft();
            // Disposing first leaves nothing answering on the port.
            aircraft.Dispose();
            var link = new TPLink("0", aircraft.Port.ToString());
            Assert.True(link.Open());
            var steps = new List<int>();
            Status status = null;

            Run(WinTransact.Create("RS", link), t => { steps.Add(t.CurStep); status = t.CurStatus; });
            link.Close();

            // Only step 77 reaches onStep, and it ends with Timeout.
            Assert.Equal(new[] { 77 }, steps);
            Assert.Same(Status.Timeout, status);
        }
    }
}
