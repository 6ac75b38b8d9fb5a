/*
 * Writes terrain and imagery files to disk and reads them back. A synthetic DTED tile serves
 * elevation lookups that average the four surrounding posts, and tiles order by area. A GeoTIFF
 * inside a zip loads as an overlay with its bounds and bit depth. A static render event reports it
 * while loaded and again after deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BitMiracle.LibTiff.Classic;
using Component.GIS;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Component.GIS.Tests
{
    public class TerrainTests
    {
        /// <summary>
        /// A 601 x 601 DTED tile with its south-west corner at 40°N 116°E; the post at longitude
        /// line i, latitude point j stands 1000 + i + 2j metres high.
        /// </summary>
        static void WriteTile(string path)
        {
            // The tile holds 601 longitude lines of 601 posts, spaced 1/600° as the lookups below
            // assume.
            const int n = 601;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // The fixed-width 80-byte header holds the south-west origin, the post spacing and
                // the 601 × 601 counts.
                w.Write(Encoding.ASCII.GetBytes("UHL1" + "1160000E" + "0400000N" + "0060" + "0060" + "NA  " + "U  " + new string(' ', 12) + "0601" + "0601" + "0" + new string(' ', 24)));
                // Zeroed space for the 648-byte and 2700-byte records that follow the header in
                // DTED, so the data starts at the expected offset.
                w.Write(new byte[648 + 2700]);
                for (int i = 0; i < n; i++)
                {
                    // The record header: sentinel byte 0xAA, the line index i in the three-byte
                    // block count, then zeroed longitude and latitude counts.
                    w.Write(new byte[] { 0xAA, 0, (byte)(i >> 8), (byte)i, 0, 0, 0, 0 });
                    for (int j = 0; j < n; j++)
                    {
                        int v = 1000 + i + 2 * j;
                        // Heights are big-endian, high byte first.
                        w.Write(new[] { (byte)(v >> 8), (byte)v });
                    }
                    // The four trailing bytes of each record, where a checksum goes, are left
                    // zero.
                    w.Write(new byte[4]);
                }
            }
        }

        [Fact]
        public void ElevationIsReadFromTile()
        {
            // The folder the program reads its tiles from.
            var dir = AppDomain.CurrentDomain.BaseDirectory + "DTED";
            Directory.CreateDirectory(dir);
            var tile = Path.Combine(dir, "40N116E.dt1");
            WriteTile(tile);
            try
            {
                // Cell (120, 180): the four posts around it average 1000 + 120.5 + 2 * 180.5.
                var rsp = DTED.GetAlt(40 + 180.5 / 600, 116 + 120.5 / 600);
                Assert.Equal(ResultState.Success, rsp.ResultState);
                // 1000 + 120.5 + 361 = 1481.5.
                Assert.Equal(1481.5, rsp.Alt, 9);
                // The north-east half of the tile is found under the same name.
                Assert.Equal(2201.5, DTED.GetAlt(40 + 420.5 / 600, 116 + 360.5 / 600).Alt, 9);
                // A position with no tile reports NotFound.
                Assert.Equal(ResultState.NotFound, DTED.GetAlt(-20, -60).ResultState);
            }
            finally
            {
                // Only the tile is removed, and the DTED folder stays.
                File.Delete(tile);
            }

            var south = new DTED.DTEDData { Area = new GMap.NET.RectLatLng(39, 116, 1, 1) };
            var north = new DTED.DTEDData { Area = new GMap.NET.RectLatLng(41, 116, 1, 1) };
            // DTEDData orders by Area, so the tile at 39°N compares lower than the one at 41°N.
            Assert.True(south.CompareTo(north) < 0);
        }

        /// <summary>Lets LibTiff write the two GeoTIFF tags.</summary>
        static void GeoTiffTags(Tiff tif)
        {
            // Declares both tags as custom double arrays of variable length, so SetField accepts
            // them.
            tif.MergeFieldInfo(new[]
            {
                new TiffFieldInfo(TiffTag.GEOTIFF_MODELTIEPOINTTAG, -1, -1, TiffType.DOUBLE, FieldBit.Custom, false, true, "ModelTiepoint"),
                new TiffFieldInfo(TiffTag.GEOTIFF_MODELPIXELSCALETAG, -1, -1, TiffType.DOUBLE, FieldBit.Custom, false, true, "ModelPixelScale")
            }, 2);
        }

        [Fact]
        public void ZippedGeoTiffBecomesOverlay()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var tifPath = Path.Combine(dir, "map.tif");
            // The extender must be in place before Tiff.Open so the tags exist while writing; the
            // previous extender is kept and restored afterwards.
            var parent = Tiff.SetTagExtender(GeoTiffTags);
            using (var tif = Tiff.Open(tifPath, "w"))
            {
                tif.SetField(TiffTag.IMAGEWIDTH, 4);
                tif.SetField(TiffTag.IMAGELENGTH, 2);
                tif.SetField(TiffTag.BITSPERSAMPLE, 8);
                tif.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                tif.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                tif.SetField(TiffTag.ROWSPERSTRIP, 2);
                // The tiepoint maps pixel (0, 0) to 116°E 40°N; at 0.5° per column and 0.25° per
                // row, the 4 × 2 image spans 2° of longitude and 0.5° of latitude.
                tif.SetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG, 6, new double[] { 0, 0, 0, 116, 40, 0 });
                tif.SetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG, 3, new double[] { 0.5, 0.25, 0 });
                tif.WriteScanline(new byte[4], 0);
                tif.WriteScanline(new byte[4], 1);
            }
            Tiff.SetTagExtender(parent);
            var zipPath = Path.Combine(dir, "map.zip");
            using (var zip = new ZipOutputStream(File.Create(zipPath)))
            {
                zip.PutNextEntry(new ZipEntry("map.tif"));
                var bytes = File.ReadAllBytes(tifPath);
                zip.Write(bytes, 0, bytes.Length);
            }

            var drawn = new List<string>();
            // Records the file name and the flag that RenderTiff passes: True while the file is
            // loaded, False after Delete.
            RenderHandler handler = (f, pos) => drawn.Add(((TiffData)f).FileName + " " + pos);
            TiffData.RenderTiff += handler;
            try
            {
                var data = new TiffData();
                Assert.True(data.LoadFile(zipPath, true));
                Assert.Equal(8, data.Bits);
                Assert.Equal(40, data.Area.Lat);
                Assert.Equal(116, data.Area.Lng);
                Assert.Equal(2, data.Area.WidthLng);
                Assert.Equal(0.5, data.Area.HeightLat);
                TiffData.RenderAll();
                // Delete takes the same zip path used for loading.
                TiffData.Delete(zipPath);
                TiffData.RenderAll();
                Assert.Equal(new[] { zipPath + " True", zipPath + " False" }, drawn);
            }
            finally
            {
                // RenderTiff is static, so the handler is removed whatever the outcome.
                TiffData.RenderTiff -= handler;
                Directory.Delete(dir, true);
            }
        }
    }
}
