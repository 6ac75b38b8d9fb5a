/*
 * Checks the mission text compiler and its inverse. Each instruction compiles to one command whose
 * byte frame decodes back to the same text. Frames downloaded in 30-byte chunks reassemble into
 * waypoints. Edited parameters reach both the text and the frame, and bad lines give errors by
 * line index while the rest still compile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Mission;
using Xunit;

namespace Component.Mission.Tests
{
    public class MissionParserTests
    {
        /// <summary>
        /// Reverse ends every line with the platform newline.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        [Theory]
        [InlineData("Takeoff 1 0 0 0 0")]
        [InlineData("Delay 1 7 5 100 -3")]
        [InlineData("StartPattern 2 0 1 3 50")]
        [InlineData("Trans 3 12 0 0 0")]
        [InlineData("SkipEqual 12 100 2 0")]
        [InlineData("SkipNotEqual 12 -1 1 0")]
        [InlineData("SkipGreaterThan 7 300 3 0")]
        [InlineData("SkipLessThan 7 0 1 0")]
        [InlineData("Circle 50 2 1")]
        [InlineData("Climb 120 3")]
        [InlineData("Flyto 100 39.9,116.4 5")]
        [InlineData("Flyto 80 @30,-20 4")]
        [InlineData("GPIOCtrl 3 1 500")]
        [InlineData("GPIOCtrl 0")]
        public void EachInstructionCompilesToBytesAndBackToText(string line)
        {
            var msgs = new List<CmpEventArgs>();
            // One line gives one command and one Info message.
            var cmd = Assert.Single(MissionParser.Compile(line, msgs.Add));
            Assert.Equal(CmpEventArgs.MsgType.Info, Assert.Single(msgs).Level);
            // As read back from the aircraft: the frame bytes alone.
            var read = new FlyCmdItem();
            read.SetBytes(cmd.GetBytes());
            Assert.Equal(line + NL, MissionParser.Reverse(new[] { read }));
            // The copy rebuilt from the bytes alone must give the same text as the compiled
            // command.
            Assert.Equal(line + NL, MissionParser.Reverse(new[] { cmd }));
        }

        [Fact]
        public void ShortFramesDownloadedInPartsKeepTheirLastField()
        {
            // Two 24-byte frames as the aircraft streams them: head, then item head and frame each.
            var lines = new[] { "Flyto 100 39.9,116.4 8", "Flyto 80 39.8,116.3 6" };
            var stream = new byte[Plan.PlanParser.HeadLenth].Concat(lines.SelectMany(l => new byte[Plan.PlanParser.ItemHeadLenth]
                .Concat(MissionParser.Compile(l, null)[0].GetBytes().Take(24)))).ToArray();
            // Byte 0 of the head is set to 2, the number of items here.
            stream[0] = 2;
            Plan.Waypoint[] items = null;
            // Each 30-byte chunk is prefixed with its offset as a ushort, and items is passed back
            // in so the parts accumulate.
            for (var offset = 0; offset < stream.Length; offset += 30)
                items = Plan.PlanParser.OverloadMissionItem(items, BitConverter.GetBytes((ushort)offset).Concat(stream.Skip(offset).Take(30)).ToArray());
            Assert.False(Plan.PlanParser.IsGeocoded(items[0]));
            // The last fields, 8 and 6, survive although each frame was cut to 24 bytes.
            Assert.Equal(string.Join("", lines.Select(l => l + NL)), MissionParser.Reverse(items));
        }

        [Fact]
        public void FrameHoldsTheFieldsAndFollowsAnEditedParameter()
        {
            var cmd = MissionParser.Compile("Delay 1 7 5 100 -3", null)[0];
            byte[] frame = cmd.GetBytes();
            Assert.Equal((byte)FlyCmdId.CMD_DELAY, frame[0]);
            // Byte 0 is the command id, and the five parameters follow as Int32 values from offset
            // 4.
            Assert.Equal(new[] { 1, 7, 5, 100, -3 }, Enumerable.Range(0, 5).Select(i => BitConverter.ToInt32(frame, 4 + 4 * i)));
            var copy = new FlyCmdItem();
            // The offset argument skips the three padding bytes.
            copy.SetBytes(new byte[3].Concat(frame).ToArray(), 3);
            Assert.Equal(frame, copy.GetBytes());

            cmd.toParams[3] = 250;
            Assert.Equal("Delay 1 7 5 250 -3" + NL, MissionParser.Reverse(new[] { cmd }));
            // Parameter 3 lands at offset 4 + 4 × 3 = 16.
            Assert.Equal(250, BitConverter.ToInt32(cmd.GetBytes(), 16));

            var v = new AnyValue { U32Val = 0x12345678 };
            // The AnyValue fields share the same bytes, so writing U16Val replaces only the low
            // two: 0x12345678 becomes 0x12340001.
            v.U16Val = 1;
            Assert.Equal(0x12340001u, v.U32Val);
            v.S8Val = -1;
            Assert.Equal(255, v.U8Val);
            v.FloatVal = 1f;
            // 1.0f has the bit pattern 0x3F800000.
            Assert.Equal(0x3F800000u, v.U32Val);
        }

        [Fact]
        public void BadLinesGiveErrorsAtTheirIndexAndAreLeftOut()
        {
            var msgs = new List<CmpEventArgs>();
            var cmds = MissionParser.Compile(
                "// mission\n" +
                "Takeoff 1 0 0 0 0\r\n" +
                "Hover 5\n" +
                "Delay 300 0 5 100 0\n" +
                "SkipEqual 0 1 1 0\n" +
                "Climb 120 3 9\n" +
                "Climb 120 x\n" +
                "Flyto 100 999,116.4 5\n" +
                "GPIOCtrl 0 1\n" +
                "Climb 120  // rate left out\n",
                msgs.Add, "a.mis");
            Assert.Equal(new[] { "Takeoff", "Climb" }, cmds.Select(c => c.Name));
            // Dropped lines take no Sequence number, so the kept commands are numbered 0 and 1.
            Assert.Equal(new short[] { 0, 1 }, cmds.Select(c => c.Sequence));
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, msgs.Where(m => m.Level == CmpEventArgs.MsgType.Error).Select(m => m.Index));
            // The missing climb rate is only a warning; the command is kept with rate 0, and the
            // trailing // text is ignored.
            Assert.Equal(9, Assert.Single(msgs, m => m.Level == CmpEventArgs.MsgType.Warn).Index);
            // The file name given as the third argument tags every message.
            Assert.All(msgs, m => Assert.Equal("a.mis", m.FileName));
            Assert.Equal("Climb 120 0" + NL, MissionParser.Reverse(cmds.Skip(1)));
        }

        [Fact]
        public void InfoMessagesDescribeTheCommands()
        {
            var msgs = new List<CmpEventArgs>();
            // Each line yields one Info message, in line order, with numbers formatted using group
            // separators.
            MissionParser.Compile("StartPattern 2 0 1 12000000 50\nDelay 1 0 5 100 0\nTrans 3 12 0 0 0\nTakeoff 0 0 1 0 0", msgs.Add);
            Assert.Equal(new[]
            {
                "StartPattern 模式:0x02, 脉冲宽:2,400,000,000ns, 采样周期: 8ns, 阀值: 50",
                "Delay: 延时距离:12,000cm",
                "Trans 模式:0x0003, 序列控制计数:12",
                "Takeoff:探测模式:测试",
            }, msgs.Select(m => m.MsgText));
        }
    }
}
