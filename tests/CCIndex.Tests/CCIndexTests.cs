/*
 * Tests of the CCIndex library against files and a database it writes into a temporary folder:
 * reading POS records and matching photos to them, writing attitude POS files and KML lines,
 * splitting photos into areas, reading OPK and camera XML, the attitude and strip-range geometry,
 * cutting records by a route, AES, JSON, the daily log and the index database. xUnit makes a new
 * instance for each test, so each test gets its own folder from the constructor, and Dispose
 * removes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CCIndex;
using HostShare.Other;
using TORVIRA.Model.PointCloud.CoreData;
using TORVIRA.PointCloud.CoreData;
using Xunit;

namespace CCIndex.Tests
{
    public class CCIndexTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits without dashes, so the folder name is unique for
        /// each run and test.
        /// </summary>
        private readonly string _mDir = Path.Combine(Path.GetTempPath(), "cc" + Guid.NewGuid().ToString("N"));

        public CCIndexTests() => Directory.CreateDirectory(_mDir);

        /// <summary>
        /// Deletes recursively, taking every file and subfolder a test wrote with it.
        /// </summary>
        public void Dispose() => Directory.Delete(_mDir, true);

        /// <summary>
        /// Makes the folders of a nested name such as "strip1/POS.TXT" first, then writes the text
        /// as UTF-8 and returns the full path.
        /// </summary>
        private string Write(string name, string text)
        {
            var path = Path.Combine(_mDir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, Encoding.UTF8);
            return path;
        }

        private List<PosInfo> ReadPos()
        {
            // A header line, one record split by spaces and one split by commas that carries three
            // extra columns after the height; the reader has to take both separators.
            Write("strip1/POS.TXT", "ImgId Time Lng Lat Height\nDSC00101.JPG 1000 120.1 30.1 100\n"
                                    + "DSC00102.JPG,2000,120.2,30.2,101,500000.5,3300000.25,101.5\n");
            // Reads from the test folder, not the strip folder, and passes "2490", the number the
            // database test looks up among the offered coordinate systems.
            return FileGet.GetPosInfoListFromDir(_mDir, "2490");
        }

        [Fact]
        public void PosRecordsAreReadAndPhotosMatchByTheLastFiveDigits()
        {
            var pos = ReadPos();

            // The ".JPG" extension is dropped from the ids, and indexes count from 1 in file
            // order.
            Assert.Equal(new[] { "DSC00101", "DSC00102" }, pos.Select(p => p.ImgId));
            Assert.Equal(new[] { 1, 2 }, pos.Select(p => p.Index));
            // X of the second record comes from its sixth column, while Z of the first comes from
            // its height column.
            Assert.Equal(500000.5, pos[1].X);
            Assert.Equal(100, pos[0].Z);
            // "00102.jpg" fits "DSC00102" by its last five digits; the other photo has the same
            // point index, 7, but no digits.
            var zheng = new IndexFile { Name = "00102.jpg", ThisIndex = 7 };
            var side = new IndexFile { Name = "side.jpg", ThisIndex = 7 };
            Assert.Same(pos[1], PosFileOp.GetPositionInfoByTimePoint(zheng, pos, new List<IndexFile> { zheng }, false));
            // A photo of another camera without digits takes the record of the first camera's photo at its point.
            Assert.Same(pos[1], PosFileOp.GetPositionInfoByTimePoint(side, pos, new List<IndexFile> { zheng }, false));
        }

        [Fact]
        public void APosCsvIsReadAsRowsOfText()
        {
            var table = SharedTool.AsposeOper.ExcelDataGv(Write("pos.csv", "ImgId,Lng,Lat\nDSC00101.JPG,,30.1\n"));

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new[] { "DSC00101.JPG", "", "30.1" }, SharedTool.AsposeOper.DrComStr(table.Rows[1]));
        }

        [Fact]
        public void WithConfirmANameFittingTwoRecordsGetsNone()
        {
            var pos = ReadPos();
            // Renaming the first record to "X00102" makes both records end in 00102.
            pos[0].ImgId = "X00102";
            var photo = new IndexFile { Name = "00102.jpg" };

            // With the confirm flag set, an ambiguous name gets null; without it, one of the two
            // fitting records is returned.
            Assert.Null(PosFileOp.GetPositionInfoByTimePoint(photo, pos, new List<IndexFile> { photo }, true));
            Assert.NotNull(PosFileOp.GetPositionInfoByTimePoint(photo, pos, new List<IndexFile> { photo }, false));
        }

        [Fact]
        public void ThePosFileWithAttitudeTurnsPhotosTakenAgainstTheStrip()
        {
            // The camera mounting is omega 1, phi 2 and kappa 3, and the position's G is 200.
            var setting = new CameraSetting { LensFocusOmega = 1, LensFocusPhi = 2, LensFocusKappa = 3 };
            var pos = new PosInfo { X = 10, Y = 20, Z = 30, G = 200 };
            // At G 200 the rotation reports rv true and hv false, and the photo's new position is
            // derived from pos and this rotation.
            var rotate = new PhotoRotate(setting, false, false, pos.G, out bool rv, out bool hv);
            var photo = new IndexFile { Name = "a.jpg", NewName = "00001.jpg", NewPos = PhotoRotate.GetPosThisPho(pos, rotate, 0) };
            var file = Path.Combine(_mDir, "out", "带姿态的位置信息_A_1.txt");

            PosFileOp.WriteNewPosFile(file, new List<IndexFile> { photo }, setting);

            Assert.True(rv);
            Assert.False(hv);
            // The written file is a tab-separated header and one row of the new name, X, Y, Z and
            // the turned angles; kappa comes out as 23, not the mounting's 3.
            Assert.Equal(new[] { "#ImgId\tX\tY\tZ\tOmega\tPhi\tKappa", "00001.jpg\t10\t20\t30\t1\t2\t23" }, File.ReadAllLines(file));
        }

        [Fact]
        public void AKmlLineIsWrittenAndReadBack()
        {
            var file = Path.Combine(_mDir, "line.kml");
            // Two points are given; the read-back has three.
            var pos = new List<PosInfo> { new PosInfo { Lng = 100.5, Lat = 30.25 }, new PosInfo { Lng = 100.75, Lat = 30.5 } };

            IndexFileDeal.SavePosKml(file, pos);
            var points = IndexFileDeal.GetKmlData(file);

            // lon,lat,alt tuples; the outline is closed with the first point.
            Assert.Equal(new[] { 100.5, 100.75, 100.5 }, points.Select(p => p.Lng));
            Assert.Equal(new[] { 30.25, 30.5, 30.25 }, points.Select(p => p.Lat));
        }

        [Fact]
        public void EachAreaOfTheAreaFileGetsItsPhotosAndTheirAttitudes()
        {
            // Photos are written under the 原影像 folder in subfolder z, and each area entry names
            // its photo by a path ending in that subfolder and file name.
            foreach (var name in new[] { "001.jpg", "002.jpg", "003.jpg" }) Write("原影像/z/" + name, name);
            var areas = new Dictionary<string, List<PhotoOpk>>
            {
                ["A"] = new List<PhotoOpk> { new PhotoOpk { ImgPath = "A:/z/001.jpg", Omega = 1 }, new PhotoOpk { ImgPath = "A:/z/002.jpg", Omega = 2 } },
                ["B"] = new List<PhotoOpk> { new PhotoOpk { ImgPath = "B:/z/003.jpg", Omega = 3 } },
            };
            // Objects is static and other tests may have added to it, so only the growth is
            // checked, one entry per area.
            var before = FileOpkToPageModel.Objects.Count;

            FileOpkToPageModel.AddAreas(_mDir, areas);

            Assert.Equal(2, FileOpkToPageModel.Objects.Count - before);
            foreach (var area in areas)
            {
                // Each area gets the folder 片区_ plus its key under 切分数据, holding copies of its
                // photos and an XmlOpk.xml of their attitudes.
                var folder = Path.Combine(_mDir, "切分数据", "片区_" + area.Key);
                Assert.Equal(area.Value.Select(p => Path.GetFileName(p.ImgPath)).Concat(new[] { "XmlOpk.xml" }),
                    Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal(area.Value.Select(p => p.Omega),
                    Path.Combine(folder, "XmlOpk.xml").ReadXml<List<PhotoOpk>>().Select(p => p.Omega));
            }
        }

        [Fact]
        public void EveryPhotoOfAnOpkXmlIsRead()
        {
            // Each photo's path is FlightPath, then its Name, then the Extension.
            var file = Write("opk.xml", "<root><FlightPath>D:\\f\\</FlightPath><Extension>.jpg</Extension><Block><Photogroups><Photogroup>"
                + "<Photo><ID>1</ID><Name>001</Name><EO><Omega>1.5</Omega><Phi>2.5</Phi><Kappa>3.5</Kappa><X>10</X><Y>20</Y><Z>30</Z></EO></Photo>"
                + "<Photo><ID>2</ID><Name>002</Name><EO><Omega>4</Omega><Phi>5</Phi><Kappa>6</Kappa><X>11</X><Y>21</Y><Z>31</Z></EO></Photo>"
                + "</Photogroup></Photogroups></Block></root>");

            // One overload maps each path to a list of its attitudes; the other gives a flat list
            // in file order.
            var byPath = IndexFileDeal.GetXmlOpk(file);
            var list = IndexFileDeal.GetXmlOpk(file, out _);

            Assert.Equal(new[] { @"D:\f\001.jpg", @"D:\f\002.jpg" }, byPath.Keys);
            Assert.Equal(6, byPath[@"D:\f\002.jpg"][0].Kappa);
            Assert.Equal(new[] { 1.5, 4 }, list.Select(p => p.Omega));
            Assert.Equal(new[] { 30.0, 31 }, list.Select(p => p.Z));
        }

        [Fact]
        public void EveryCameraOfACameraXmlIsRead()
        {
            // The keys are rootPath joined with filename, and Alt is read as Z.
            var file = Write("camera.xml", "<cameras><rootPath>D:\\c\\</rootPath><cameraList>"
                + "<camera><filename>a.jpg</filename><Omega>1</Omega><Phi>2</Phi><Kappa>3</Kappa><X>4</X><Y>5</Y><Alt>6</Alt></camera>"
                + "<camera><filename>b.jpg</filename><Omega>7</Omega><Phi>8</Phi><Kappa>9</Kappa><X>10</X><Y>11</Y><Alt>12</Alt></camera>"
                + "</cameraList></cameras>");

            var cameras = IndexFileDeal.GetCameraOpk(file);

            Assert.Equal(new[] { @"D:\c\a.jpg", @"D:\c\b.jpg" }, cameras.Keys);
            Assert.Equal(12, cameras[@"D:\c\b.jpg"].Z);
            Assert.Equal(7, cameras[@"D:\c\b.jpg"].Omega);
        }

        [Fact]
        public void AttitudesTurnIntoMatricesAndBackAndTheMountingIsFound()
        {
            // R2 turns omega, phi and kappa into a matrix and Z2Q turns it back, equal to 6
            // decimals.
            var opk = AngleFunc.Z2Q(AngleFunc.R2(10, -20, 30));
            Assert.Equal(10, opk.Omega, 6);
            Assert.Equal(-20, opk.Phi, 6);
            Assert.Equal(30, opk.Kappa, 6);

            // The side camera's attitudes are made by applying the mounting matrix after each
            // main-camera attitude.
            var mount = AngleFunc.R2(2, 45, -3);
            var zheng = new List<PhotoOpk> { new PhotoOpk { Omega = 1, Phi = 2, Kappa = 90 }, new PhotoOpk { Omega = -1, Phi = 0.5, Kappa = 270 } };
            var ce = zheng.Select(z => AngleFunc.Z2Q(AngleFunc.R2(z.Omega, z.Phi, z.Kappa) * mount)).ToList();

            // DsAngel finds the mounting (2, 45, -3) from the two pairs of main and side
            // attitudes, stored under the view name 前.
            var found = AngleFunc.DsAngel(zheng, ce, 2, "前");
            // Applying the found mounting to main photo 1 gives that photo's side-camera attitude.
            var back = IndexFunc.GetThisCameraOpk(1, "前", zheng, new Dictionary<string, PhotoOpk> { { "前", found } });

            Assert.Equal(new[] { 2, 45, -3.0 }, new[] { found.Omega, found.Phi, found.Kappa }.Select(v => Math.Round(v, 6)));
            Assert.Equal(ce[1].Kappa, back.Kappa, 6);
            Assert.Equal(ce[1].Phi, back.Phi, 6);
        }

        [Fact]
        public void TheStripRangeIsARectangleAlongTheFlightAndPointsAreTestedAgainstIt()
        {
            // A strip starting at (120, 30) with 90 as its third argument; SetRange gives four
            // corners plus the first repeated, five points in all.
            var range = new FlyLineRange(0, new PointD(120, 30), 90);

            range.SetRange(300);
            var across = IndexFunc.ApproxDistance(range.Range[0], range.Range[1]);
            var along = IndexFunc.ApproxDistance(range.Range[1], range.Range[2]);

            Assert.Equal(5, range.Range.Count);
            // The range works in arc minutes of 1852 m, the distance on a sphere of 6371 km.
            Assert.InRange(across, 698, 702);
            Assert.InRange(along, 998, 1002);
            // 30.004 lies within the strip, while 0.01 degrees of longitude off, about 960 m at
            // latitude 30, is outside it.
            Assert.True(IndexFunc.IsInPolygon(new PointD(120, 30.004), range.Range));
            Assert.False(IndexFunc.IsInPolygon(new PointD(120.01, 30.004), range.Range));
        }

        [Fact]
        public void RecordsNearTheRouteLineAreCut()
        {
            var route = new List<PointD> { new PointD(120, 30), new PointD(120, 30.01) };
            // Along a route running north on longitude 120, the first record is about 3 m off the
            // line and the second about 96 m.
            var pos = new List<PosInfo> { new PosInfo { Lng = 120.00003, Lat = 30.005 }, new PosInfo { Lng = 120.001, Lat = 30.005 } };

            Assert.Equal(new[] { pos[0] }, PosInfo.CutPosInfoList(pos, route, 5));
        }

        [Fact]
        public void AesDecryptUndoesEncrypt()
        {
            // A 16-byte key of bytes 1 to 16 in Base64; the round trip must keep Chinese and ASCII
            // text.
            var key = Convert.ToBase64String(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray());

            Assert.Equal("索引 index", IndexEncryptHelper.AESDecrypt(key, IndexEncryptHelper.AESEncrypt(key, "索引 index")));
        }

        [Fact]
        public void JsonIsReadAsUtf8AndTheDailyLogKeepsEveryEntry()
        {
            var json = Write("c.json", "[{\"CameraModel\":\"相机\"}]");

            Assert.Equal("相机", IndexFileDeal.GetJsonObj<List<CameraSetting>>(json)[0].CameraModel);
            IndexFileDeal.SetLog(_mDir, "第一");
            IndexFileDeal.SetLog(_mDir, "第二");
            // Single proves both entries went to one .txt file; c.json does not match the pattern.
            var log = File.ReadAllText(Directory.GetFiles(_mDir, "*.txt").Single());
            Assert.Contains("第一", log);
            Assert.Contains("第二", log);
        }

        [Fact]
        public void IndexRowsAreSavedToTheDatabaseAndReadBack()
        {
            // The data source is static, so every context opened afterwards uses this temporary
            // database file.
            DbContextBase.DataSource = Path.Combine(_mDir, "index.db");
            using (var db = new POS())
            {
                db.Hd.Add(new Tile { Id = "1", TileId = "1", TileName = "航带设计" });
                db.Post.Add(new Post { Id = "p1", TileId = "1", MeterCenterZ = 12.5, CaptureOrder = 3 });
                db.Pos.Add(new Pos { TileId = "1", FileName = "a" });
                db.Pos.Add(new Pos { TileId = "1", FileName = "b" });
                db.SaveChanges();
            }
            using (var db = new POS())
            using (var config = new DConfig())
            {
                Assert.Equal("航带设计", db.Hd.Single().TileName);
                // AsNoTracking reads the saved row from the database, not an entity held by the
                // context.
                Assert.Equal(12.5, db.Post.AsNoTracking().Single(p => p.Id == "p1").MeterCenterZ);
                // The coordinate systems offered are there from the first use.
                Assert.Equal(300000, config.Epsgs.Single(e => e.EpsgNo == 2490).FirstEasting);
                // The index run gives a photo's POS rows their group as it adds the photo.
                db.Pos.Where(p => p.FileName == "b").Single().GroupId = 15;
                // Only record "b" gets a group; record "a" keeps its default of 0.
                db.SaveChanges();
            }
            using (var db = new POS())
                Assert.Equal(new uint[] { 0, 15 }, db.Pos.AsNoTracking().OrderBy(p => p.FileName).Select(p => p.GroupId));
        }
    }
}
