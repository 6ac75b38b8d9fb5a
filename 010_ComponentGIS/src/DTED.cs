using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Component;
using GMap.NET;

namespace Component.GIS
{
    /// <summary>
    /// Tile index, grids and custom folders are static, shared by every caller in the process.
    /// </summary>
    public class DTED
    {
        public class DTEDData : System.Collections.Generic.IComparer<DTEDData>, System.IComparable
        {
            public string FileName;

            /// <summary>
            /// 宽度,Latitudes
            /// </summary>
            public int Width;
            /// <summary>
            /// 高度,Longitudes
            /// </summary>
            public int Height;
            ///<summary>
            /// 记录左上角坐标
            ///</summary>
            public double X;
            public double Y;
            ///<summary>
            /// 缩放比
            ///</summary>
            public double Xscale;
            public double Yscale;
            public RectLatLng Area;

            private static readonly System.Text.RegularExpressions.Regex UserHeaderLabel = new System.Text.RegularExpressions.Regex(@"UHL");
            private static readonly System.Text.RegularExpressions.Regex DataSetIdentification = new System.Text.RegularExpressions.Regex(@"");
            private static readonly System.Text.RegularExpressions.Regex AccuracyDescription = new System.Text.RegularExpressions.Regex(@"");

            public void LoadFile(string filename)
            {
                FileName = filename;
                ReadHeader(filename);
                // The header sets Width; a file without a user header label keeps Width 0 and
                // throws here.
                if (this.Width != 3 && this.Width != 601 && this.Width != 1201 && this.Width != 3601)
                    throw new Exception("Only accept 3601(Contains Void cell),1201(double) or 601(single) cells");

                // Post spacing in degrees shrinks as the grid grows over the one-degree tile:
                // 601 gives 6", 1201 gives 3", 3601 gives 1". A Width of 3 passes the check but
                // leaves both scales at zero.
                if (this.Width == 601)
                {
                    this.Xscale = 1.0 / 600;
                    this.Yscale = 1.0 / 600;
                }
                if (this.Width == 1201)
                {
                    this.Xscale = 1.0 / 1200;
                    this.Yscale = 1.0 / 1200;
                }
                if (this.Width == 3601)
                {
                    this.Xscale = 1.0 / 3600;
                    this.Yscale = 1.0 / 3600;
                }
                Area = new RectLatLng(Y + (Height - 1) * Yscale, X, (Width - 1) * Xscale, (Height - 1) * Yscale);


                // Offset of the next row, advanced inside the closure below. The first row's
                // samples follow the UHL, DSI and ACC records and the row's own 8-byte header.
                int start = HeaderLength + 8;
                //create an array with the raw data
                //OK, this array will contain ALL h values, including the right border,
                //since it belongs to the first of the border series, and it won't
                //conflict/overlap the left border of the last of the border series.

                int count = Width + 1;
                byte[][] buffer = null;
                System.Action open = () =>
                {
                    buffer = new byte[count][];
                    // FileMode.Open throws when the file is absent, and the exception leaves
                    // LoadFile.
                    using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        fs.Seek(start, SeekOrigin.Begin);

                        for (int i = 0; i < count; i++)
                        {
                            buffer[i] = new byte[Height * 2];
                            int rl = fs.Read(buffer[i], 0, buffer[i].Length);

                            // Each step skips Height samples of two bytes, the 4-byte checksum
                            // and the next 8-byte header; e.g. Height 1201 advances 2414 bytes.
                            start += Height * 2 + 4 + 8;//pack blocks with 4+4=8 bytes headers
                                                    //Advance 4+4 bytes to skip the headers for this block of height-points
                            fs.Seek(start, SeekOrigin.Begin);
                        }
                    }
                };

                {
                    // Timing goes only to debug output.
                    var sw = System.Diagnostics.Stopwatch.StartNew();
                    open();
                    sw.Stop();
                    System.Diagnostics.Debug.WriteLine("Time:{0} ms", sw.ElapsedMilliseconds);
                }

                //create the altitude matrix
                //Remember, the array will grow on height downwards, and on width to the right.
                //So, the origin of the matrix is the bottom-left corner.
                // Row i is the i-th longitude line (west to east), sample j the j-th latitude
                // point (south to north), two bytes each: big-endian, top bit the sign.
                var grid = new short[Width, Height];
                for (int i = 0; i < Width; i++)
                    for (int j = 0; j < Height; j++)
                    {
                        int v = ((buffer[i][2 * j] & 0x7F) << 8) | buffer[i][2 * j + 1];
                        grid[i, j] = (short)((buffer[i][2 * j] & 0x80) != 0 ? -v : v);
                    }
                Cache[FileName] = grid;
            }

            /// <summary>User header, data set identification and accuracy records.</summary>
            const int HeaderLength = 80 + 648 + 2700;

            /// <summary>
            /// Reads the user header label: origin (south-west corner) into X, Y and the counts
            /// of longitude lines and latitude points into Width, Height.
            /// </summary>
            void ReadHeader(string filename)
            {
                var uhl = new byte[80];
                using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    fs.Read(uhl, 0, uhl.Length);
                var text = System.Text.Encoding.ASCII.GetString(uhl);
                if (!UserHeaderLabel.IsMatch(text.Substring(0, 3)))
                    return;
                X = Dddmmssh2Dd(text.Substring(4, 8));
                Y = Dddmmssh2Dd(text.Substring(12, 8));
                Width = int.Parse(text.Substring(47, 4));
                Height = int.Parse(text.Substring(51, 4));
            }
            /// <summary>
            /// DDDMMSSH => DD
            /// </summary>
            /// <param name="input"></param>
            /// <returns></returns>
            double Dddmmssh2Dd(string input)
            {
                // Needs at least 8 characters: three degree, two minute and two second digits,
                // then a hemisphere letter. E.g. "0453030N" gives 45 + 30/60 + 30/3600 = 45.5083;
                // S and W negate, other letters throw.
                switch (input[7])
                {
                    case 'N':
                    case 'E':
                        {
                            return double.Parse(input.Substring(0, 3)) + double.Parse(input.Substring(3, 2)) / 60 + double.Parse(input.Substring(5, 2)) / 3600;
                        }
                    case 'S':
                    case 'W':
                        {
                            return -(double.Parse(input.Substring(0, 3)) + double.Parse(input.Substring(3, 2)) / 60 + double.Parse(input.Substring(5, 2)) / 3600);
                        }
                    default: throw new Exception("Wrong DDDMMSSH value");
                }
            }

            double Ssss2Dd(string input)
            {
                bool reverse = false;
                // Input shorter than 9 characters throws here.
                if (input[8] == '-')
                {
                    reverse = true;
                    input = input.Replace("-", "");
                }
                double llon = double.Parse(input);
                return reverse ? -llon : llon;
            }

            /// <summary>
            /// -4 or 4 when both corner coordinates are smaller or larger, ±2 when they differ in
            /// direction, 0 when either is equal.
            /// </summary>
            public int Compare(DTEDData x, DTEDData y)
            {
                if (x.Area.Lat < y.Area.Lat && x.Area.Lng < y.Area.Lng)
                    return -4;
                if (x.Area.Lat > y.Area.Lat && x.Area.Lng > y.Area.Lng)
                    return 4;
                if (x.Area.Lat < y.Area.Lat && x.Area.Lng > y.Area.Lng)
                    return -2;
                if (x.Area.Lat > y.Area.Lat && x.Area.Lng < y.Area.Lng)
                    return 2;
                return 0;
            }

            public int CompareTo(object obj)
            {
                var o = obj as DTEDData;
                return Area.CompareTo(o.Area);
            }
        }

        #region Static
        /// <summary>
        /// Sample grid per file name. ReadElevation yields 0 for any file not stored here.
        /// </summary>
        private static readonly Dictionary<string, Int16[,]> Cache = new Dictionary<string, Int16[,]>();
        /// <summary>
        /// Matched by exact FileName; tiles loaded on demand are inserted at the front.
        /// </summary>
        private static readonly List<DTEDData> Datas = new List<DTEDData>();
        private static readonly List<string> CustomDirectorys = new List<string>();

        #region 
        public delegate void Progress(string filename, double percent);
        public static event Progress OnProgress;
        /// <summary>
        /// Duplicates are skipped. Folders are searched in the order added, and only when the
        /// default folder gives no tile.
        /// </summary>
        public static void AddCustomDirectory(string dir)
        {
            if (!CustomDirectorys.Contains(dir))
                CustomDirectorys.Add(dir);
        }
        #endregion
        /// <summary>
        /// Makes the DTED folder if missing and indexes its files by name only, without reading
        /// them.
        /// </summary>
        static DTED()
        {
            var st = System.AppDomain.CurrentDomain.BaseDirectory + "DTED";
            if (!System.IO.Directory.Exists(st))
                System.IO.Directory.CreateDirectory(st);
            foreach (var s in System.IO.Directory.GetFiles(st, "*.dt?"))
            {
                Datas.Add(new DTEDData() { FileName = s });
            }
        }

        static void GenIndex()
        {
            foreach (var s in new string[] { "DTED", "SRTM" })
            {
                var st = System.AppDomain.CurrentDomain.BaseDirectory + s;
                if (!System.IO.Directory.Exists(st))
                    System.IO.Directory.CreateDirectory(st);
                foreach (var ss in System.IO.Directory.GetFileSystemEntries(st, "*.zip", System.IO.SearchOption.AllDirectories))
                {
                    if (GeoHelper.IsValiable(ss))
                        continue;
                    // Archives whose first 8 bytes are all zero are skipped.
                    if (new FileInfo(ss).OpenToBytes(0, 8).Split<byte>().Any(m => m != 0) == false)
                    {
                        continue;
                    }
                    var d = new DTEDData();
                    d.LoadFile(ss);
                }
                foreach (var ss in System.IO.Directory.GetFileSystemEntries(st, "*.dt?", System.IO.SearchOption.AllDirectories))
                {
                    if (GeoHelper.IsValiable(ss))
                        continue;
                    var d = new DTEDData();
                    d.LoadFile(ss);
                }
            }
        }

        public static SRTM.AltRsp GetAlt(double lat, double lng, double zoom = 16)
        {
            bool find = false;
            double alt = 0;
            DTEDData ddata = null;
            var st = System.AppDomain.CurrentDomain.BaseDirectory + "DTED";
            {
                // A tile is named by its south-west corner: e.g. lat 39.6, lng 116.4 gives "39N116E".
                string strHgtFilename = string.Format(@"{0}{5}{1}{2}{3}{4}",
                st, Math.Abs(Math.Floor(lat)) >= 1 ? Math.Abs(Math.Floor(lat)).ToString("#0") : "0",
                (lat < 0) ? "S" : "N",
                 Math.Abs(Math.Floor(lng)) >= 1 ? Math.Abs(Math.Floor(lng)).ToString("#00") : "0",
                 (lng < 0) ? "W" : "E", Path.DirectorySeparatorChar);

                var fis = Directory.GetFiles(st, "*.dt*", SearchOption.AllDirectories);
                // For each suffix the first matching file ends the scan. A newly loaded file is
                // accepted at once; an indexed one only if the point falls within its area.
                foreach (var suffix in new string[] { ".CDT", ".CD" })
                {
                    foreach (var f in fis)
                    {
                        if (!f.Contains(suffix) && (strHgtFilename.Length < 5 || !f.Contains(strHgtFilename)))
                            continue;
                        if (Datas.Any(m => m.FileName == f))
                        {
                            ddata = Datas.First(m => m.FileName == f);
                            // A tile only indexed by name gets its area from its file here.
                            if (!Cache.ContainsKey(f))
                                ddata.LoadFile(f);
                            break;
                        }

                        find = true;
                        ddata = new DTEDData() { FileName = f };
                        ddata.LoadFile(f);
                        Datas.Insert(0, ddata);
                        break;
                    }

                    if (find)
                        break;
                    if (ddata == null)
                        continue;
                    // Half-open one-degree box around the area centre: lower bounds inclusive,
                    // upper exclusive.
                    if (lng >= ddata.Area.LocationMiddle.Lng - 0.5 && lng < ddata.Area.LocationMiddle.Lng + 0.5
                        && lat >= ddata.Area.LocationMiddle.Lat - 0.5 && lat < ddata.Area.LocationMiddle.Lat + 0.5)
                    {
                        find = true;
                    }
                }
            }
            foreach (var cust in CustomDirectorys)
            {
                if (find)
                    break;
                // E.g. lng 116.4, lat 39.6 rounds to 116 and 40, giving "E40116N". Zero longitude
                // maps to W and zero latitude to S.
                var n = (int)Math.Round(lng);
                var a = (int)Math.Round(lat);
                var r = (n > 0 ? "E" : "W") +
                    (a >= 10 ? a.ToString("#00") : "0" + a.ToString("#0")) +
                    (n >= 100 ? n.ToString("000") : n >= 10 ? "0" + n.ToString("#00") : "00" + n.ToString("#0")) +
                    (a > 0 ? "N" : "S");
                var g = Directory.GetFiles(cust, r + ".*", SearchOption.AllDirectories);
                if (g.Length == 0)
                {
                    // Second try with an "_1" suffix.
                    g=Directory.GetFiles(cust, r + "_1.*", SearchOption.AllDirectories);
                }
                if(g.Length>0)
                {
                    // Only the first match is used.
                    var f = g[0];
                    if (Datas.Any(m => m.FileName == f))
                    {
                        find = true;
                        ddata = Datas.First(m => m.FileName == f);
                        break;
                    }

                    find = true;
                    ddata = new DTEDData() { FileName = f };
                    ddata.LoadFile(f);
                    Datas.Insert(0, ddata);
                    break;
                }
            }
            if (!find)
                return new SRTM.AltRsp() { ResultState = ResultState.NotFound };

            // Cell offset from the tile origin, truncated toward zero; e.g. 0.4 past X with Xscale
            // one third gives x 1.
            int x = (int)((lng - ddata.X) / ddata.Xscale);
            int y = (int)((lat - ddata.Y) / ddata.Yscale);
            // The file is read again only when no grid is stored for it.
            if (!Cache.ContainsKey(ddata.FileName))
                ddata.LoadFile(ddata.FileName);
            alt = GetAlt(ddata, x, y);
            return new SRTM.AltRsp() { ResultState = ResultState.Success, Alt = alt };
        }

        /// <summary>
        /// 取高程，并支持双线性插值
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        static double GetAlt(object filename, int x, int y)
        {
            // The four neighbouring samples are blended with fixed half weights, so the point's
            // position inside the cell does not change the result.
            return Avg(Avg(ReadElevation(filename, x, y), ReadElevation(filename, x + 1, y), 0.5), Avg(ReadElevation(filename, x, y + 1), ReadElevation(filename, x + 1, y + 1), 0.5), 0.5);
        }

        static double Avg(double v1, double v2, double weight)
        {
            // Zero counts as absent and the other value is returned unweighted; e.g. Avg(0, 120,
            // 0.5) is 120, Avg(100, 120, 0.5) is 110.
            if (v1 == 0)
                return v2;
            if (v2 == 0)
                return v1;
            return v1 * weight + v2 * (1 - weight);
        }
        static double Map(double x, double inMin, double inMax, double outMin, double outMax)
        {
            // A zero-width input range returns 0 instead of dividing; e.g. Map(5, 0, 10, 0, 100)
            // is 50.
            if (inMax - inMin == 0)
                return 0;
            return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
        }
        /// <summary>
        /// 从DTED数据包中解析出origin_x行 origin_y列的高程值
        /// </summary>
        /// <param name="filename">DTED包文件名</param>
        /// <param name="x">东西方向的格数</param>
        /// <param name="y">南北方向的格数</param>
        /// <returns></returns>
        internal static short ReadElevation(object filename, int x, int y)
        {
            // Must be a DTEDData; any other object leaves ddata null and the next line throws.
            DTEDData ddata = filename as DTEDData;
            if (!Cache.ContainsKey(ddata.FileName))
                return 0;
            // Indices outside the grid read as 0, just like a tile with no stored grid.
            if (x < 0 || y <0 || x >= Cache[ddata.FileName].GetLength(0) || y >= Cache[ddata.FileName].GetLength(1))
                return 0;
            return Cache[ddata.FileName][x, y];
        }
        #endregion
    }
}
