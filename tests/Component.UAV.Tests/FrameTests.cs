/*
 * Feeds raw bytes through a TPLink built on an in-memory adapter and checks which frames it cuts
 * out, which answers it passes on and what it writes back. It then writes telemetry records to a
 * file by hand and checks that TlmMod.Load keeps only the intact record. Receive hands bytes to
 * the link in exactly the blocks the test chooses, so a frame can cross two blocks. Written
 * collects every outgoing byte so it can be compared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Component.Comm;
using Component.Share;
using Component.TPLinkNS;
using Xunit;

namespace Component.UAV.Tests
{
    public class FrameTests : Link
    {
        /// <summary>
        /// An adapter whose incoming bytes the test hands in, and that keeps what is written.
        /// </summary>
        private class ByteAdapter : CommAdapter
        {
            /// <summary>
            /// Every byte range given to the byte overload of WriteData is appended here in order;
            /// the text overloads drop their input.
            /// </summary>
            public readonly List<byte> Written = new List<byte>();
            private bool _mOpen;
            /// <summary>
            /// The whole array is passed as one received block, so each call is one chunk of the
            /// stream as the link sees it.
            /// </summary>
            public void Receive(params byte[] bytes) => NotifyDataRcv(bytes, bytes.Length);
            public override bool Open() => _mOpen = true;
            public override void Close() => _mOpen = false;
            public override bool IsOpened => _mOpen;
            public override void WriteData(string text) { }
            public override void WriteLine(string text) { }
            public override void WriteData(byte[] buffer, int offset, int count) => Written.AddRange(buffer.Skip(offset).Take(count));
        }

        [Fact]
        public void CutsFramesFromTheStreamAndPassesAnswersOn()
        {
            var adapter = new ByteAdapter();
            var link = new TPLink(adapter);
            var packets = new List<byte[]>();
            var answers = new List<byte[]>();
            // Both lists are locked on each side, as the events may fire on a thread other than
            // the test's.
            link.PacketReceived += (l, data, len) => { lock (packets) packets.Add(data.Take(len).ToArray()); };
            link.Rsp += (l, frame, code) => { lock (answers) answers.Add(frame); };
            Assert.True(link.Open());

            var answer = TPLinkHeader.Pack(MESSAGE.FIELD, 0x10, new byte[] { 7, 8 });
            // Junk, a sync word with a length below 2, then a heartbeat split in two blocks and an answer.
            adapter.Receive(0x00, 0xF5, 0xF5, 0xF5, 0x1A, 0xE2, 0x01, 0xF5, 0xF5, 0x1A);
            adapter.Receive(new byte[] { 0xE2, 0x02 }.Concat(answer).ToArray());
            link.SendDataAP(1, new byte[] { 0x40, 0x99 }, 1);

            WaitFor(() => { lock (answers) return answers.Count == 1; });
            lock (packets)
            {
                // Only one heartbeat comes out: the frame with length 01 yields nothing, and the
                // F5 F5 1A at the end of the first block joins E2 02 from the second block.
                Assert.Equal(new[] { new byte[] { 0x1A, 0xE2, 0x02 }, new byte[] { 0x30, 0x10, 0x04, 7, 8 } }, packets);
            }
            // Rsp gets the frame exactly as Pack built it, while PacketReceived got the five bytes
            // listed above for the same answer.
            Assert.Equal(answer, answers[0]);
            Assert.True(link.IsConnect());
            // The expected bytes hold 0x40 but not 0x99, so the last argument of SendDataAP limits
            // the data to one byte.
            Assert.Equal(new byte[] { 0xF5, 0xF5, 0x23, 0x01, 0x03, 0x40 }, adapter.Written);
        }

        [Fact]
        public void LoadsRecordFilesAndParsesTheirRecords()
        {
            // Each record is three leading bytes followed by UTF-8 text; the Time given here, 1500
            // or 1600, is what Load reports back.
            var status = TlmMod.Record(new byte[] { 0x20, 0x00, 0x00 }.Concat(Encoding.UTF8.GetBytes("UAV出舱时间=2024-05-01 08:00:00,无人机型=2")).ToArray(), System.DateTime.Now, 1500);
            var damaged = TlmMod.Record(new byte[] { 0x20, 0x01, 0x00 }.Concat(Encoding.UTF8.GetBytes("30.5,120.5,10")).ToArray(), System.DateTime.Now, 1600);
            // Flipping every bit of one byte makes the damaged record fail its check, so Load
            // drops it.
            damaged.Tlm[3] ^= 0xFF;
            var file = Path.GetTempFileName();
            try
            {
                using (var writer = new BinaryWriter(File.Create(file)))
                {
                    // Each record is written as Time, the UTC time as a binary long, a ushort
                    // length and the Tlm bytes, in the layout Load reads.
                    foreach (var rcrd in new[] { status, damaged })
                    {
                        writer.Write(rcrd.Time);
                        writer.Write(rcrd.Utc.ToBinary());
                        writer.Write((ushort)rcrd.TlmLen);
                        writer.Write(rcrd.Tlm);
                    }
                    // These three trailing bytes are too few for a record; Load is expected to
                    // ignore them rather than fail.
                    writer.Write(new byte[] { 1, 2, 3 });
                }
                var loaded = Assert.Single(TlmMod.Load(file));
                Assert.Equal(LinkDef.TlmType.EStd0, loaded.TlmType);
                Assert.Equal(1500u, loaded.Time);
                // A CRC16 over the whole stored Tlm comes to 0 for an intact record, which the
                // flipped byte rules out for the damaged one.
                Assert.Equal(0, CRC16.Calc(loaded.Tlm, 0, loaded.TlmLen));
                var work = Assert.IsType<Tlm0SLWorkStatus>(StdTlmDef.Parse(loaded));
                Assert.Equal("2024-05-01 08:00:00", work["UAV出舱时间"]);
                // The indexer returns null for a key the record lacks instead of throwing.
                Assert.Null(work["无此项"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
