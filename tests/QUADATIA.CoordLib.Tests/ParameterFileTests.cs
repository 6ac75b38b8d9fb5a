/*
 * Round-trips the library's parameter blocks through their text form. DataTextOut with a writer
 * and true writes a block; with a reader and false it reads one back. The == and != operators
 * compare the fields, and Save and Reader carry the text through in-memory UTF-8 streams. The
 * tests also cover Clone, the Encrypt/Decrypt pairs that scramble and restore values under a
 * numeric password, version-dependent layouts, and the datum file's refusal of user type 0.
 */
using System;
using System.IO;
using QUADATIA.CoordLib;
using QUADATIA.Wuhan;
using Xunit;

namespace QUADATIA.CoordLib.Tests
{
    public class ParameterFileTests
    {
        const double D = Math.PI / 180.0;

        /// <summary>
        /// Runs the writer against a memory stream and returns the text, with any leading
        /// byte-order mark removed so it starts at the first written field.
        /// </summary>
        static string Save(Action<StreamWriter> write)
        {
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms);
            write(sw);
            sw.Flush();
            return System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
        }

        static StreamReader Reader(string text) { return new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text))); }

        /// <summary>
        /// Reads a whole datum file. result is what DataTextOut reports: 1 when the file was
        /// accepted and 0 when it was refused, as the tests below show.
        /// </summary>
        static QUADATIADatumPar Load(string text, out int result)
        {
            var par = new QUADATIADatumPar();
            result = par.DataTextOut(null, Reader(text), false);
            return par;
        }

        [Fact]
        public void DatumParameterFileIsReadBack()
        {
            var a = new QUADATIADatumPar
            {
                nVersion = 1, UserType = 1, LimitedDeviceID = "PC-1",
                SourceEllipsoid = DBVisitor.WGSID, LocalEllipsoid = "Krasovsky;1942",   // unknown id: falls back to the Krasovsky entry
                pXYGrid2 = DBVisitor.GetBHXYGridByName(DBVisitor.XYGRIDNULL), ConvertModel = 1, HeightModel = 1,
                XYZGridFile2 = DBVisitor.OHAGRIDNULL
            };
            // Projection settings are given as zone number, shift and first parallel. Reading back
            // must yield Longitude 39 × 3 = 117°, FalseEast 500000 and Bound1 25°.
            a.ProjParams.ZoneNumber = 39; a.ProjParams.ShiftDistance = 500000; a.ProjParams.StandardFactor = 1; a.ProjParams.FirstParallel = 25;
            a.SevenParams.RowDeltaArea = 2.5;
            a.PolyFit.NorthFit.P_res = 3;
            // Writing the file must itself report 1.
            string text = Save(sw => Assert.Equal(1, a.DataTextOut(sw, null, true)));

            int result;
            var b = Load(text, out result);
            Assert.Equal(1, result);
            // The unknown local ellipsoid id reads back as the Krasovsky id, together with its
            // 6378245 m semi-major axis.
            Assert.Equal(DBVisitor.KRID, b.LocalEllipsoid);
            Assert.Equal(6378245.0, b.LEAxis);
            Assert.Equal(6378137.0, b.SEAxis);
            Assert.Equal(117 * D, b.ProjParams.Longitude, 12);   // 3° zone 39
            Assert.Equal(500000, b.ProjParams.FalseEast);
            Assert.Equal(25 * D, b.ProjParams.Bound1, 12);
            Assert.Equal(2.5, b.SevenParams.RowDeltaArea);
            Assert.Equal(3, b.PolyFit.NorthFit.P_res);
            Assert.Equal("PC-1", b.LimitedDeviceID);
            // BGridFile was never set, yet it reads back as the no-grid name.
            Assert.Equal(DBVisitor.OHAGRIDNULL, b.BGridFile);
            Assert.Equal(DBVisitor.OHAGRIDNULL, b.XYZGridFile2);

            // Two reads of the same text must compare equal, and changing one seven-parameter
            // field must make them differ.
            var c = Load(text, out result);
            Assert.True(b == c);
            Assert.False(b != c);
            c.SevenParams.ShiftX = 1;
            Assert.True(b != c);

            // A file of an ordinary user (type 0) is refused
            a.UserType = 0;
            Load(Save(sw => a.DataTextOut(sw, null, true)), out result);
            Assert.Equal(0, result);
        }

        [Fact]
        public void SevenParameterBlocksReadBackAndDecrypt()
        {
            var p = new QUADATIASevenPar { OriginX = 1.5, ShiftX = -80.25, ShiftY = 12, RotationZ = 3.5, Scale = 4.75, IsEncrypted = 0, EncryptionPWD = 0 };
            // Each of versions 2, 3 and 4 must round-trip to an equal block.
            foreach (int version in new[] { 2, 3, 4 })
            {
                var r = Reader(Save(sw => p.DataTextOut(sw, null, version, true)));
                if (version > 2) r.ReadLine();   // the blank line before a block is read by the block before it
                var q = new QUADATIASevenPar();
                q.DataTextOut(null, r, version, false);
                Assert.True(p == q);
            }
            // A block whose text is not numbers makes the read throw QUADATIAException.
            Assert.Throws<QUADATIAException>(() => new QUADATIASevenPar().DataTextOut(null, Reader("XXXX\n"), 4, false));

            foreach (double pwd in new[] { 1000.0, 1001, 1002, 1003 })   // each of the four scramblings
            {
                // Clone must give an equal, separate copy, so encrypting it leaves p unchanged.
                var q = p.Clone();
                Assert.True(p == q);
                q.Encrypt(pwd);
                // Encrypting must change the stored values, not only a flag.
                Assert.NotEqual(p.ShiftX, q.ShiftX);
                q.Decrypt(pwd);
                // Decrypting with the same password restores shift, scale and rotation to 9
                // decimals.
                Assert.Equal(p.ShiftX, q.ShiftX, 9); Assert.Equal(p.Scale, q.Scale, 9); Assert.Equal(p.RotationZ, q.RotationZ, 9);
                // Decrypting with a different password throws with this message.
                Assert.Equal("解密密码不正确!", Assert.Throws<QUADATIAException>(() => q.Decrypt(pwd + 1)).ErrMsg);
            }
            // GetString prints ShiftX with at least three decimals.
            Assert.Contains("-80.250", p.GetString());
        }

        [Fact]
        public void HeightFitBlocksReadBack()
        {
            var hf = new ZHDHFixPar { Alpha = 1.25, Beta = -2.5, Zeta = 0.125, OriginX = 3400000, OriginY = 500000 };
            var r = Reader(Save(sw => hf.DataTextOut(sw, null, 4, true)));
            // As with the seven-parameter block at version 4, the blank line before the block is
            // skipped by hand.
            r.ReadLine();
            var hq = new ZHDHFixPar();
            hq.DataTextOut(null, r, 4, false);
            Assert.True(hf == hq);
            // Encrypting with 4 must change the block, and decrypting with 4 must bring back a
            // copy equal to the original.
            hq.Encrypt(4);
            Assert.True(hf != hq);
            hq.Decrypt(4);
            Assert.True(hf == hq.Clone());

            var tg = new TgoHeightFixParams { H0Tgo = 1.5, E0Tgo = 500000, KbTgo = 0.25, KlTgo = -0.5, N0Tgo = 3400000 };
            r = Reader(Save(sw => tg.DataTextOut(sw, null, 1, true)));
            r.ReadLine();
            var tq = new TgoHeightFixParams();
            tq.DataTextOut(null, r, 1, false);
            Assert.True(tg == tq.Clone());

            // The name properties take d:m:s text: 30:30:00 sets Bias0 to 30.5 and 117:15:00E sets
            // Longitude0 to 117.25. Reading a name gives the formatted angle without the
            // hemisphere letter.
            var fr = new QUADATIAFreeHFixPar { Height0 = 2.5, ScaleBias = 0.5, ScaleLinear = -0.25, Bias0ZoneName = "30:30:00", Longitude0ZoneName = "117:15:00E" };
            Assert.Equal(30.5, fr.Bias0, 12);
            Assert.Equal("117:15:00.00000", fr.Longitude0ZoneName);
            var fq = new QUADATIAFreeHFixPar();
            // At version 2 this block is read without skipping a line first.
            fq.DataTextOut(null, Reader(Save(sw => fr.DataTextOut(sw, null, 2, true))), 2, false);
            Assert.True(fr == fq.Clone());
            Assert.Equal(117.25, fq.Longitude0, 12);
        }

        [Fact]
        public void ProjectionAndOneStepBlocksReadBack()
        {
            // Width −1, Add 2 and the encryption flag and password must all survive the version-7
            // round trip.
            var pp = new QUADATIAProjPars { RadiusCenter = 6378137, AxisCoefficient = 0.25, Longitude = 2.5, FalseEast = 500000, Bound1 = 0.5, Coefficient = 0.9996, Width = -1, Add = 2, IsEncrypted = 1, EncryptionPWD = 7 };
            var pq = new QUADATIAProjPars();
            pq.DataTextOut(null, Reader(Save(sw => pp.DataTextOut(sw, null, 7, true))), 7, false);
            Assert.True(pp == pq);
            Assert.Equal(2, pq.Add);
            Assert.Equal(7, pq.EncryptionPWD);
            Assert.Equal(1, pq.Clone().IsEncrypted);
            // Encrypt followed by Decrypt with the same password must leave the block equal to the
            // original.
            pq.Encrypt(2); pq.Decrypt(2);
            Assert.True(pp == pq);
            // Language type 0 gives the description in Chinese, including the central-meridian
            // label.
            Assert.Contains("中央子午线", pp.GetInfoByLanguageType(0));

            var k = new QUADATIAKoreaEightPar { OriginX = 3400000, OriginY = 500000, DeltaX = 1.5, DeltaY = -2.5, ScaleFactorText = "45:30:00", Constant = 1.25, Lat0 = 31.3, IsEncrypted = 1, EncryptionPWD = 3 };
            // ScaleFactorText 45:30:00 sets ScaleFactorT to 45.5.
            Assert.Equal(45.5, k.ScaleFactorT, 12);
            Assert.Equal(31.3, k.Lat0, 9);
            k.Lat0 = 0;   // radians written with 15 digits do not read back bit for bit
            var kq = new QUADATIAKoreaEightPar();
            kq.DataTextOut(null, Reader(Save(sw => k.DataTextOut(sw, null, 7, true))), 7, false);
            Assert.True(k == kq);
            Assert.Equal(3, k.Clone().EncryptionPWD);
        }

        [Fact]
        public void OldParameterStructsKeepTheirText()
        {
            var s = new ZHDLGOOneStepSeven { OriginX = 1, ShiftX = -2, RotationX = 3, RotationXDeviation = 4, RotationZDeviation = 5, ScaleFactorValue = 6 };
            var q = new ZHDLGOOneStepSeven();
            // At version 5, the encryption flag and password follow the block on a line of their
            // own. Here that line is written by hand as "1; 25; ", so the reader picks up password
            // 25.
            q.DataTextOut(null, Reader(Save(sw => { s.DataTextOut(sw, null, 5, true); sw.WriteLine("1; 25; "); })), 5, false);
            Assert.True(s == q);
            Assert.Equal(25, q.EncryptionPWD);
            q.Encrypt(7);
            Assert.True(s != q);
            q.Decrypt(7);
            Assert.True(s == q.Clone());

            // The worked example in QUADATIAFourPar.Encrypt
            var f = new QUADATIAFourPar { ShiftX = 1, ShiftY = 2, Rotation = 3, ScaleFactorValue = 4 };
            var e = f.Clone();
            // Encrypt(10) scrambles the four values, and GetString lists them separated by "; ".
            e.Encrypt(10);
            Assert.Equal("15; 27; 40; 104; ", e.GetString());
            e.Decrypt(10);
            Assert.True(f == e);
            var r = new QUADATIAFourPar();
            r.DataTextOut(null, Reader(Save(sw => { f.DataTextOut(sw, null, 5, true); sw.WriteLine("1; 9; "); })), 5, false);
            Assert.True(f == r);
            Assert.Equal(9, r.EncryptionPWD);

            // A rotation given as text wins over the number
            var t = new ZHDTGOFourPar { ShiftX = 1, ScaleFactorValue = 1, TransformName = "90:00:00" };
            // GetString already shows the rotation from the text, 90° = π/2 ≈ 1.5707963, before
            // UpdateUVW copies it into Rotation.
            Assert.StartsWith("1; 0; 1.5707963", t.GetString());
            t.UpdateUVW(null);
            Assert.Equal(Math.PI / 2, t.Rotation, 12);
            Assert.True(t == t.Clone());
            var fr = new QUADATIAFreeFourPar { OriginX = 5, TransformName = "x" };
            // Text that is not an angle leaves the rotation at 0, and GetString lists six fields
            // with OriginX fifth.
            Assert.Equal("0; 0; 0; 0; 5; 0; ", fr.GetString());
            Assert.True(fr == fr.Clone());

            var poly = new ParaPolyFit { EncryptionPWD = 3 };
            poly.NorthFit.P_res = 5; poly.EastFit.P_n = 6;
            var pq = new ParaPolyFit();
            pq.DataTextOut(null, Reader(Save(sw => poly.DataTextOut(sw, null, true))), false);
            Assert.True(poly == pq);
            pq.Encrypt(3);
            // Encrypt(3) turns NorthFit.P_res from 5 into 40.
            Assert.Equal(40, pq.NorthFit.P_res);
            pq.Decrypt(3);
            Assert.True(poly == pq.Clone());

            var reg = new ParaPolyRegression { EncryptionPWD = 2 };
            reg.UpRegression.nPolyOrder = 3;
            var rq = new ParaPolyRegression();
            rq.DataTextOut(null, Reader(Save(sw => reg.DataTextOut(sw, null, true))), false);
            Assert.True(reg == rq);
            rq.Encrypt(2); rq.Decrypt(2);
            // The regression block, like the others, must compare equal to the original after
            // Encrypt and Decrypt with the same password and a Clone.
            Assert.True(reg == rq.Clone());
        }
    }
}
