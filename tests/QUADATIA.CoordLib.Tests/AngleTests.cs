/*
 * Exercises the library's angle text helpers. They parse decimal-degree, d:m:s and dd.mmss strings
 * into radians and format radians back in those styles, with a sign or a hemisphere letter. They
 * also convert between degrees and dd.mmss, pull fields out of delimited lines, and pad text in
 * display columns, where a CJK character counts as two.
 */
using System;
using QUADATIA.Coord;
using QUADATIA.CoordLib;
using Xunit;

namespace QUADATIA.CoordLib.Tests
{
    public class AngleTests
    {
        /// <summary>
        /// Multiplying by this converts degrees to radians.
        /// </summary>
        const double D = Math.PI / 180.0;

        [Fact]
        public void AnglesParseAndFormat()
        {
            // The first argument picks the input style: 0 decimal degrees, 1 d:m:s, 2 dd.mmss. For
            // example, 30:30:36 is 30 + 30/60 + 36/3600 = 30.51°.
            Assert.Equal(30.5 * D, Coord.DMSParser(0, "30.5"), 12);
            Assert.Equal(30.51 * D, Coord.DMSParser(1, "30:30:36"), 12);
            // Degree, minute and second symbols are accepted, and a trailing S makes the value
            // negative.
            Assert.Equal(-30.51 * D, Coord.DMSParser(1, "30°30'36\"S"), 12);
            Assert.Equal(30.51 * D, Coord.DMSParser(2, "30.3036"), 12);
            Assert.Equal(-117.5 * D, Coord.GetRadian(1, "117:30:00W", false), 12);
            // The leading space is ignored and the comma is read as a decimal point.
            Assert.Equal(1.5, Coord.MyDoubleParser(" 1,5"));

            // The third argument true writes a hemisphere letter instead of a sign; the fourth
            // picks N/S (true) or E/W (false).
            Assert.Equal("30:30:36.00000N", Coord.Radian2DMS(1, 30.51 * D, true, true));
            Assert.Equal("-30:30:36.00000", Coord.RadianStrOut(1, -30.51 * D, true));
            Assert.Equal("30.303600000", Coord.Radian2DMS(2, 30.51 * D, false, true));
            Assert.Equal("117.500000000W", Coord.Radian2DMS(0, -117.5 * D, true, false));
            // 3599.99999 seconds stays 0:59:59.99999 and does not round up to 1:00:00.
            Assert.Equal("0:59:59.99999", Coord.RadianStrOut(1, 3599.99999 / 3600 * D, true));

            Assert.Equal(30.3036, Global.DMS[1].Deg2DMS(30.51, 3), 12);
            Assert.Equal(30.51, Global.DMS[1].DMS2Deg(30.3036, 4), 12);
            Assert.Equal(30.5, Global.ToDegree("30:30:00"), 12);
            string word = null;
            Global.GetWord("1, 2,3", 1, ",", ref word);
            Assert.Equal("2", word);
            // Asking for a field past the end leaves a word that converts to 0.
            Global.GetWord("1", 4, ",", ref word);
            Assert.Equal(0, Global.ToDouble(word));

            string line = "1.5; -2; 3; ";
            int index = 0;
            // GetWord returns each ;-separated field without its leading space and advances index
            // past it.
            Assert.Equal("1.5", QUADATIABasic.ConvertorString.GetWord(ref line, ref index));
            Assert.Equal("-2", QUADATIABasic.ConvertorString.GetWord(ref line, ref index));
            double angle;
            Assert.False(QUADATIABasic.TypeConvertor.DMSStringPraseToAngle("abc", out angle));

            string text;
            CAngle.DegToDegMinSec(30.5, out text);
            Assert.Equal("30:30:00.00000", text);
            Assert.Equal(-30.5, QUADATIACoord.szToValue("30:30:00S", false), 12);

            // Widths count display columns: the CJK character takes two, so it needs two spaces to
            // fill 4. Centring "ab" in 7 puts two spaces before it and three after.
            Assert.Equal("   ab", Coord.myPadLeft("ab", 5));
            Assert.Equal("中  ", Coord.myPadRight("中", 4));
            Assert.Equal("  ab   ", Coord.myPadCenter("ab", 7));
        }
    }
}
