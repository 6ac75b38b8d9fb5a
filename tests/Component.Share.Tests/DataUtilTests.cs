/*
 * Checks the shared numeric helpers. These cover unit conversions, angle wrapping, hex text, byte
 * packing and bit operations. Input format validators, struct marshalling to bytes and back, and a
 * CRC-16 whose check value matches Modbus are also covered.
 */
using System.Runtime.InteropServices;
using Component.Share;
using Xunit;

namespace Component.Share.Tests
{
    public class DataUtilTests
    {
        /// <summary>
        /// Pack = 1 removes padding, so the struct takes 1 + 2 + 4 = 7 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Packet
        {
            public byte Id;
            public ushort Len;
            public float Value;
        }

        [Fact]
        public void ConvertsUnitsAndWrapsAngles()
        {
            Assert.Equal(90, DataUtil.Rad2Deg(System.Math.PI / 2), 9);
            Assert.Equal(3.048, DataUtil.Feet2Meter(10.0), 9);
            Assert.Equal(10, DataUtil.Mps2Kmph(DataUtil.Kmph2Mps(10)), 9);
            // 725 - 2 × 360 = 5, and -30 + 360 = 330.
            Assert.Equal(5f, DataUtil.Wrap360(725f));
            Assert.Equal(330f, DataUtil.Wrap360(-30f));
            // Wrap180 maps into (-180, 180], so 190 becomes -170 and 180 stays.
            Assert.Equal(-170f, DataUtil.Wrap180(190f));
            Assert.Equal(180f, DataUtil.Wrap180(180f));
            // WrapPI maps into [-π, π), so π becomes -π, unlike Wrap180 with 180.
            Assert.Equal(-System.Math.PI, DataUtil.WrapPI(System.Math.PI), 9);
            Assert.Equal(1.5 * System.Math.PI, DataUtil.Wrap2PI(-System.Math.PI / 2), 9);
            // NaN wraps to 0.
            Assert.Equal(0f, DataUtil.Wrap360(float.NaN));
        }

        [Fact]
        public void FormatsHexAndPacksBytes()
        {
            Assert.Equal("0A FF", DataUtil.HexStr(new byte[] { 0x0A, 0xFF }));
            // From index 1, a count of 10 runs past the end, so only the two remaining bytes
            // print, joined by '-'.
            Assert.Equal("02-03", DataUtil.HexStr(new byte[] { 1, 2, 3 }, 1, 10, '-'));
            // Odd-length text gets a zero nibble at the end: ABC becomes AB C0.
            Assert.Equal(new byte[] { 0xAB, 0xC0 }, DataUtil.HexStrToByte("ABC"));
            Assert.Equal(0x34, DataUtil.WORD_LO(0x1234));
            Assert.Equal(0x12, DataUtil.WORD_HI(0x1234));
            // B1 is the lowest byte and B4 the highest.
            Assert.Equal(0x78, DataUtil.DWORD_B1(0x12345678u));
            Assert.Equal(0x12, DataUtil.DWORD_B4(0x12345678u));
            Assert.Equal(0x1234, DataUtil.GEN_WORD(0x34, 0x12));
            // Both take the low byte first, and the signed form reads 0xFFFE as -2.
            Assert.Equal(-2, DataUtil.GEN_WORD_S(0xFE, 0xFF));
            // Reads four bytes little-endian starting at offset 1.
            Assert.Equal(0x12345678u, DataUtil.GEN_UINT32(new byte[] { 0, 0x78, 0x56, 0x34, 0x12 }, 1));
            Assert.True(DataUtil.BIT8_TST(DataUtil.BIT8_SET(0, 3), 3));
            Assert.Equal(0u, DataUtil.BIT32_CLR(DataUtil.BIT32_SET(0, 31), 31));
            // The file-name stamp is the local time now as yyyyMMddHHmmss.
            Assert.InRange(System.DateTime.ParseExact(TimeUtils.GetNowTimeString(), "yyyyMMddHHmmss", null), System.DateTime.Now.AddSeconds(-5), System.DateTime.Now);
        }

        [Fact]
        public void ChecksInputFormats()
        {
            // A plus sign is accepted, and a leading zero is refused.
            Assert.True(DataUtil.IsInt("+12"));
            Assert.False(DataUtil.IsInt("012"));
            Assert.True(DataUtil.IsIpAddr("192.168.1.254"));
            Assert.False(DataUtil.IsIpAddr("256.1.1.1"));
            Assert.True(DataUtil.IsDateTime("2015-04-05 14:23:56"));
            // 2000 is a leap year and 2015 is not; single-digit fields pass, and a date without a
            // time fails.
            Assert.True(DataUtil.IsDateTime("2000-2-29 0:0:0"));
            Assert.False(DataUtil.IsDateTime("2015-02-29 10:00:00"));
            Assert.False(DataUtil.IsDateTime("2015-04-05"));
            Assert.True(DataUtil.IsEmail("pilot@example.com"));
            Assert.False(DataUtil.IsBase64String(""));
            // 1e-7 counts as zero.
            Assert.True(DataUtil.IsZero(1e-7));
        }

        [Fact]
        public void StructRoundTripsThroughBytes()
        {
            var p = new Packet { Id = 7, Len = 0x0102, Value = 1.5f };
            var bytes = DataUtil.StructToBytes(p);
            Assert.Equal(7, bytes.Length);
            // Len 0x0102 is stored low byte first, right after Id.
            Assert.Equal(new byte[] { 7, 2, 1 }, new[] { bytes[0], bytes[1], bytes[2] });
            Assert.Equal(p, DataUtil.BytesToStruct<Packet>(bytes));
            // From offset 1 only 6 bytes remain, fewer than the struct's 7, and the default value
            // comes back.
            Assert.Equal(default(Packet), DataUtil.BytesToStruct<Packet>(bytes, 1));
            var table = DataUtil.Reflect2DataTable<Packet>("Packet");
            // Each column takes the type of its field.
            Assert.Equal(typeof(ushort), table.Columns["Len"].DataType);
        }

        [Fact]
        public void Crc16IsModbus()
        {
            var data = System.Text.Encoding.ASCII.GetBytes("123456789");
            // 0x4B37 is the standard check value of CRC-16/Modbus over "123456789".
            Assert.Equal(0x4B37, CRC16.Calc(data, 0, data.Length));
            var framed = new byte[data.Length + 2];
            data.CopyTo(framed, 0);
            // With the CRC appended low byte first, the CRC over the whole frame is 0.
            framed[9] = 0x37;
            framed[10] = 0x4B;
            Assert.Equal(0, CRC16.Calc(framed, 0, framed.Length));
        }
    }
}
