/*
 * Imports packed binary log records into a DataTable, either directly or through a LogParser that
 * first turns each entry into comma-separated text.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Component.UObj.Tests
{
    public class BinLogTests
    {
        private class HalfParser : LogParser
        {
            public override string ConvertToString(BinLogEntry entry) => string.Join(",", entry.StrVal.Take(17)) + ",,x";
        }

        [Fact]
        public void ImportsPackedRecords()
        {
            // Two 72-byte records plus ten bytes, which are too few for a third record, so Load
            // leaves them out.
            var bytes = new byte[72 * 2 + 10];
            bytes[0] = 0xFE; bytes[1] = 0xFF;        // AccX = -2
            // Little-endian 40 E2 01 is 0x01E240 = 123456; the FE FF above is -2 as a 16-bit
            // value.
            bytes[24] = 0x40; bytes[25] = 0xE2; bytes[26] = 0x01; // Lng = 123456
            bytes[72 + 56] = 7;                     // second record, dRoll = 7

            var table = BinLogEntry.Load(new MemoryStream(bytes));
            Assert.Equal("BinLog", table.TableName);
            Assert.Equal(35, table.Columns.Count);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(-2, table.Rows[0]["AccX"]);
            Assert.Equal(123456, table.Rows[0]["Lng"]);
            Assert.Equal(7, table.Rows[1]["DRoll"]);
            // Index counts records from 0, so the second row has 1.
            Assert.Equal(1, table.Rows[1]["Index"]);

            var parsed = BinLogEntry.Load(new MemoryStream(bytes), new HalfParser());
            Assert.Equal(123456, parsed.Rows[0]["Lng"]);
            // Fields that the parser leaves empty or fills with non-numeric text come out as 0.
            Assert.Equal(0, parsed.Rows[0][19]);
            Assert.Equal(0, parsed.Rows[0][18]);
            Assert.Equal(new LogParser().ConvertToString(new BinLogEntry { Thr = 5 }).Split(',').Last(), "5");
            // A null stream gives an empty table instead of throwing.
            Assert.Equal(0, BinLogEntry.Load(null).Rows.Count);
        }
    }
}
