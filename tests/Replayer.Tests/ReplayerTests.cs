/*
 * Writes a short telemetry file, loads it through TlmProc's TlmAdmin, and checks that TlmTrace
 * paints one mark per position record up to the replay time on a fake map, clears them, and takes
 * its collection off the map. Map only records the MarkAdmin collections added to it, which is how
 * the test reaches the trace's marks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Component.GIS;
using Component.TPLinkNS;
using HostShare.UAV;
using Replayer;
using Xunit;

namespace Replayer.Tests
{
    public class ReplayerTests
    {
        /// <summary>
        /// The MarkItem overloads do nothing; only whole collections are tracked.
        /// </summary>
        private class Map : IGISAdapter
        {
            public readonly List<MarkAdmin> Admins = new List<MarkAdmin>();
            public void AddMarkAdmin(MarkAdmin admin) => Admins.Add(admin);
            public void AddMarkAdmin(MarkItem item) { }
            public void DelMarkAdmin(MarkAdmin admin) => Admins.Remove(admin);
            public void DelMarkAdmin(MarkItem item) { }
        }

        /// <summary>
        /// Each record is a three-byte header carrying the type, then UTF-8 text, passed to
        /// TlmMod.Record with its time.
        /// </summary>
        private static TlmRcrd Record(LinkDef.TlmType type, string text, DateTime utc) =>
            TlmMod.Record(new byte[] { 0x20, (byte)type, 0x00 }.Concat(Encoding.UTF8.GetBytes(text)).ToArray(), utc, 0);

        [Fact]
        public void TheTraceHoldsThePositionsReplayedSoFar()
        {
            // The name begins with a timestamp and ends with the UAV name; the file goes in the
            // working directory and is removed in finally.
            var name = "20240501080000_U1.tlm";
            var t0 = new DateTime(2024, 5, 1, 8, 0, 0);
            using (var writer = new BinaryWriter(File.Create(name)))
            {
                // Two EStd1 position records bracket an EStd3 record, so the trace must keep
                // positions only.
                foreach (var rcrd in new[]
                {
                    Record(LinkDef.TlmType.EStd0, "无人机型=2", t0),
                    Record(LinkDef.TlmType.EStd1, "30.5,120.5,10", t0.AddSeconds(1)),
                    Record(LinkDef.TlmType.EStd3, "0,1,2,0,0,1", t0.AddSeconds(2)),
                    Record(LinkDef.TlmType.EStd1, "30.6,120.6,11", t0.AddSeconds(3)),
                })
                {
                    // Time, UTC as a ToBinary long, a ushort length, then the bytes: the layout
                    // LoadFile reads back.
                    writer.Write(rcrd.Time);
                    writer.Write(rcrd.Utc.ToBinary());
                    writer.Write((ushort)rcrd.TlmLen);
                    writer.Write(rcrd.Tlm);
                }
            }
            try
            {
                var proc = new TlmProc();
                var trace = new TlmTrace { TlmAdmin = proc.TlmAdmin };
                var map = new Map();
                trace.Reg(map);
                proc.TlmAdmin.LoadFile(name);
                // Single fails if the trace registered no collection of that name, or more than
                // one.
                var collection = map.Admins.Single(a => a.Name == "MULTIROTOR");
                var style = collection.Etc["Style"] as Component.GIS.RenderProperty.Style;

                // Seeking to the last record paints both positions, each mark in the map's style;
                // stepping back to the first leaves one.
                var last = proc.TlmAdmin.StepTlm(StdTlmDef.UavDataDef, 3);
                trace.PaintTlmTrace(DateTime.MinValue, last.Utc, style);
                Assert.Equal(new[] { 30.5, 30.6 }, collection.MarkList.Select(m => m.Pos.Lat));
                Assert.All(collection.MarkList, m => Assert.Equal("#FF1E90FF", m.Style.Fill));

                var first = proc.TlmAdmin.StepTlm(StdTlmDef.UavDataDef, -2);
                trace.PaintTlmTrace(DateTime.MinValue, first.Utc, style);
                Assert.Equal(new[] { 30.5 }, collection.MarkList.Select(m => m.Pos.Lat));

                // Stop empties the trace; a closed window takes it off the map.
                trace.Clear();
                Assert.Empty(collection.MarkList);
                trace.UnReg(map);
                Assert.Empty(map.Admins);
            }
            finally
            {
                File.Delete(name);
            }
        }
    }
}
