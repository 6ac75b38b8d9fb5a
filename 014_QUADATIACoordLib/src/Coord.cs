/*
 * Converts coordinates between a source ellipsoid and a local projected grid, and fits the
 * parameters those conversions need from control points. The forward path, BLHtoxyh, runs in
 * order: source latitude, longitude and height (radians, metres) go to earth-centred XYZ through
 * BtoX, XtoX applies the datum shift, and XtoB returns to latitude and longitude on the local
 * ellipsoid. Btox then projects the point, after which a plane correction is applied and a height
 * anomaly is subtracted, each chosen by the model numbers in QUADATIADatumPar. xyhtoBLH runs the
 * same stages backwards through xyh2LocalXYZBLH, xtoB and an inverse datum shift. The fitting
 * methods build least-squares systems in FitSimilarity2D, FitSeven and FitHFix, each centred on
 * the centroid of its input points and solved by LeastSquares; string helpers parse and format
 * angles and pad table text by display width.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Algorithm;
using Component.Share;
using MathNet.Numerics.LinearAlgebra;

namespace QUADATIA.CoordLib
{
    public class Coord
    {


        #region 变量
        /// <summary>
        /// Six labels, one per ConvertEnum member in declaration order, so a member cast to int is
        /// the index of its label; adding or reordering enum members without editing this array
        /// shifts every label after the change.
        /// </summary>
        public string[] ConvertEnumString = new string[] {    "None",
                                                             "Bursa",
                                                             "Molodenski",
                                                             "Onetouch",
                                                             "Polynomial fitting",
                                                              "MolodenskiBadekas"};

        /// <summary>
        /// Seven labels matching the seven PaneEnum members in order, so (int)PaneEnum indexes the
        /// matching text.
        /// </summary>
        public string[] PaneEnumString = new string[]{ "None",
                                                       "Four parameters",
                                                       "TGO",
                                                       "Grid",
                                                       "FreeSurvey",
                                                       "GeoidPolynomialFitting",
                                                       "LGO 1-step" };
        
        /// <summary>
        /// Five labels matching the five HighEnum members in order.
        /// </summary>
        public string[] HighEnumString = new string[]{ "None",
                                                       "HFix",
                                                       "TGO",
                                                       "Grid",
                                                       "FreeSurvey" };

        /// <summary>
        /// Five labels matching the five HFixEnum members in order.
        /// </summary>
        public string[] HFixEnumString = new string[]{"None",
                                                      "Constant",
                                                      "Plane",
                                                      "CurvedSurface",
                                                      "One-step"};

        /// <summary>
        /// Fifteen labels matching the fifteen ProjectionEnum members in order; unlike the other
        /// label arrays this one is static.
        /// </summary>
        public static string[] ProjectionEnumString = new string[] { "Guass metre",
                                                                     "Guass degree",
                                                                     "Guass user-define",
                                                                     "Mecator",
                                                                     "UTM",
                                                                     "Transverse_Mecator_South",
                                                                     "Lambert_1CCP",
                                                                     "Lambert_2CCP",
                                                                     "Oblique_Stereographc",
                                                                     "Hough_Oblique_Mecator",
                                                                     "Hotine_Oblique_Mecator",
                                                                     "Double_Stereographic",
                                                                     "Cassini_Soldner",
                                                                     "Web_Mecator",
                                                                     "Hungarian" };

        /// <summary>
        /// 七参数转换模型种类定义
        /// </summary>
        public enum ConvertEnum
        {
            /// <summary>
            /// Read from QUADATIADatumPar.ConvertModel by casting an int. XtoX and the inverse
            /// switch in xyhtoBLH act only on Bursa, Modensky and MolodenskiBadekas; for Onetouch
            /// and PolynomialRegression the XYZ values pass through unchanged, so the point is only
            /// re-expressed from one ellipsoid to the other.
            /// </summary>
            None,
            Bursa,
            Modensky,
            Onetouch,
            PolynomialRegression,
            MolodenskiBadekas
        }

        /// <summary>
        /// 投影类型定义
        /// </summary>
        public enum ProjectionEnum
        {
            /// <summary>
            /// Order matters beyond the label array: AddReelNumber and DeleteReelNumber test nModel
            /// &lt;= Guass_Userdefine, so the first three members must stay first. Btox and xtoB
            /// send Guas3, Guass6, Guass_Userdefine and TM_South through the same Gauss code, and
            /// CassiniSoldner has no case in either.
            /// </summary>
            Guas3,
            Guass6,
            Guass_Userdefine,
            Mecator,
            UTM,
            TM_South,
            Lambert_1CCP,
            Lambert_2CCP,
            Oblique_Stereo,
            Mecator_Oblique,
            Mecator_Hotine_Oblique,
            Double_Stereographic,
            CassiniSoldner,
            Web_Mecator,
            Hungarian
        }

        /// <summary>
        /// 高程异常拟合模型定义
        /// </summary>
        public enum HFixEnum
        {
            /// <summary>
            /// HFixTermCount maps Constant to 1 polynomial term, Pane and OneStep to 3, Curve to 6
            /// and None to 0. GetHFixPar fits OneStep exactly as a plane.
            /// </summary>
            None,
            Constant,
            Pane,
            Curve,
            OneStep
        }
        

        /// <summary>
        /// 平面模型种类定义
        /// </summary>
        public enum PaneEnum
        {
            /// <summary>
            /// BLHtoxyh and xyh2LocalXYZBLH correct for Four, TGO, FreeSurvey, LGOOneStep and Grid;
            /// None and PolynomialFitting leave the projected coordinates as they are.
            /// </summary>
            None,
            Four,
            TGO,
            Grid,
            FreeSurvey,
            PolynomialFitting,
            LGOOneStep
        }

        /// <summary>
        /// 高程模型种类定义
        /// </summary>
        public enum HighEnum
        {
            /// <summary>
            /// With None the output height is the ellipsoidal height on the local ellipsoid; the
            /// other members subtract an anomaly going to the grid and add it back going the other
            /// way.
            /// </summary>
            None,
            HFix,
            TGO,
            Grid,
            FreeSurvey
        }

        public static ExpandMethod expandmethod = ExpandMethod.unknow;

        public static string ReceiverID = "";
        public static int Now_Year = 2000;
        public static int Now_Month = 7;
        public static int Now_Day = 6;
        public static int IsEncrypted = 0;
        public static int helmertformula = 0;
        public static int e2formula = 0;
        public static int processingmode = 0;

        public static bool IsMsgBoxShowed = false;
        #endregion

        #region 高程异常拟合模型函数
        /// <summary>
        /// Native entry point in Clib.dll using the C calling convention. The runtime resolves the
        /// library on the first call, so a missing DLL shows up then as DllNotFoundException rather
        /// than at load time.
        /// </summary>
        [DllImport(@"Clib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern double HFixCalus_Tool(int Model, double par_A, double par_B, double par_C, double par_D, double par_E, double par_F, int isencrypt, double EncryptionPWD, double x, double y);
        #endregion


        #region 坐标转换系列

        /// <summary>
        /// Convenience form that throws away the intermediate local-ellipsoid latitude, longitude
        /// and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h)
        {
            double B54 = 0, L54 = 0, H54 = 0;
            BLHtoxyh(datumPar, tempPar, B, L, H, ref x, ref y, ref h, ref B54, ref L54, ref H54);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h, ref double B54, ref double L54, ref double H54)
        {
            // 源椭球 BLH -> 空间直角坐标 -> 七参数 -> 地方椭球 BLH
            B54 = B; L54 = L; H54 = H;
            ConvertEnum nConvert = (ConvertEnum)datumPar.ConvertModel;
            // B54, L54 and H54 start as the input, so with ConvertModel None the input is treated
            // directly as local-ellipsoid coordinates and projected with LEAxis and LEOblate. All
            // angles stay in radians through every step.
            if (nConvert != ConvertEnum.None)
            {
                double X = 0, Y = 0, Z = 0;
                BtoX(datumPar.SEAxis, datumPar.SEOblate, B, L, H, ref X, ref Y, ref Z);
                XtoX(nConvert, datumPar.SevenParams, ref X, ref Y, ref Z);
                XtoB(datumPar.LEAxis, datumPar.LEOblate, X, Y, Z, ref B54, ref L54, ref H54);
            }
            // 投影
            double hp = H54;
            // Btox takes height by ref, so a copy is passed and H54 keeps the ellipsoidal height
            // used by the anomaly step. UTM also reads ProjParams.North here to choose the
            // southern false northing.
            Btox((ProjectionEnum)datumPar.ProjModel, datumPar.LEAxis, datumPar.LEOblate, datumPar.ProjParams, B54, L54, ref hp, ref x, ref y, datumPar.ProjParams.North, true);
            // 平面改正
            double tx = 0, ty = 0, tz = 0;
            // The plane correction acts on the projected x, y, so every anomaly model below that
            // takes x, y sees the corrected grid values. xyh2LocalXYZBLH depends on this: it
            // evaluates the anomaly at the incoming grid coordinates.
            switch ((PaneEnum)datumPar.PaneModel)
            {
                case PaneEnum.Four: xtox(datumPar.FourParams, ref x, ref y); break;
                case PaneEnum.TGO: TGO_xtox(datumPar.TgoFourParams, ref x, ref y); break;
                case PaneEnum.FreeSurvey: Free_xtox(datumPar.FreeFourParams, ref x, ref y); break;
                case PaneEnum.LGOOneStep: xtox_LGOOneStep(datumPar.KoreaEightParams, ref x, ref y); break;
                // The grid is looked up by local-ellipsoid latitude and longitude, not by grid
                // position. When pXYGrid2 is null or Interpolate returns false, x and y are left
                // uncorrected with no signal to the caller.
                case PaneEnum.Grid:
                    if (datumPar.pXYGrid2 != null && datumPar.pXYGrid2.Interpolate(B54, L54, ref tx, ref ty, ref tz)) { x += tx; y += ty; }
                    break;
            }
            // 高程异常
            h = H54;
            // Each model computes the anomaly and subtracts it from the ellipsoidal height.
            // FreeSurvey needs degrees, hence the conversion; Grid uses only the tz output and
            // keeps H54 when the lookup fails. tx, ty and tz may still hold plane-grid values, but
            // h changes only after a successful height-grid lookup.
            switch ((HighEnum)datumPar.HeightModel)
            {
                case HighEnum.HFix: h = H54 - HFixCalus((HFixEnum)datumPar.HFixModel, datumPar.HFixParams, x, y); break;
                case HighEnum.TGO: h = H54 - TGOHFixCalus(datumPar.TgoHFixParams, x, y); break;
                case HighEnum.FreeSurvey: h = H54 - FreeHFixCalus(datumPar.FreeHFixParams, B54 * 180.0 / Math.PI, L54 * 180.0 / Math.PI); break;
                case HighEnum.Grid:
                    if (datumPar.pHFixGrid != null && datumPar.pHFixGrid.Interpolate(B54, L54, ref tx, ref ty, ref tz)) h = H54 - tz;
                    break;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FromGRS67toGaussstoEOVplane(double B, double L, ref double x, ref double y)
        {
            // EOV：GRS67 椭球上的 Hotine 斜轴墨卡托（中心点 47°08'39.8174", 19°02'54.8584"，方位角与改正角 90°）
            Mecator_HotineOblique_Btox(6378160.0, 1.0 / 298.247167427, EOV_B0, EOV_L0, 0.99993, Math.PI / 2, Math.PI / 2, B, L, ref x, ref y);
            // The Hotine result is centred on the EOV centre point; these constants shift it to
            // the fixed EOV false northing and easting. The GRS67 ellipsoid is hard-coded, so the
            // datum's local ellipsoid and ProjParams have no effect on this projection.
            x += 200000.0;
            y += 650000.0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FromGRS67toGaussstoEOVplane_false(double x, double y, ref double B, ref double L)
        {
            // The false offsets are removed before the inverse Hotine call so it works in centred
            // coordinates, mirroring the forward method.
            Mecator_HotineOblique_xtoB(6378160.0, 1.0 / 298.247167427, EOV_B0, EOV_L0, 0.99993, Math.PI / 2, Math.PI / 2, x - 200000.0, y - 650000.0, ref B, ref L);
        }


        /// <summary>
        /// Directory of the file that holds the assembly containing Coord, taken from
        /// Assembly.Location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppPath()
        { return System.IO.Path.GetDirectoryName(typeof(Coord).Assembly.Location); }

        /// <summary>
        /// XY反算到BLH
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xyhtoBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y, double h, ref double B, ref double L, ref double H)
        {
            double X = 0, Y = 0, Z = 0;
            // First undoes the plane correction, projection and height model to get
            // local-ellipsoid B, L, H and XYZ. When ConvertModel is None those local values are
            // the result.
            xyh2LocalXYZBLH(datumPar, tempPar, x, y, h, ref B, ref L, ref H, ref X, ref Y, ref Z);
            ConvertEnum nConvert = (ConvertEnum)datumPar.ConvertModel;
            if (nConvert == ConvertEnum.None) return;
            QUADATIASevenPar sPar = datumPar.SevenParams;
            // Molodensky is inverted by negating the shifts and swapping the ellipsoid pairs, (da,
            // df) becoming the source and (sa, sf) the target. Onetouch and PolynomialRegression
            // have no case, so the local XYZ is read back on the source ellipsoid unchanged.
            switch (nConvert)
            {
                case ConvertEnum.Bursa: X2XBursa_Inverse(sPar, ref X, ref Y, ref Z); break;
                case ConvertEnum.Modensky: Molodensky(-sPar.ShiftX, -sPar.ShiftY, -sPar.ShiftZ, sPar.da, sPar.df, sPar.sa, sPar.sf, ref X, ref Y, ref Z); break;
                case ConvertEnum.MolodenskiBadekas: XtoX_MolodenskiBadekas_Reverse(sPar, ref X, ref Y, ref Z); break;
            }
            XtoB(datumPar.SEAxis, datumPar.SEOblate, X, Y, Z, ref B, ref L, ref H);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xyh2LocalXYZBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y, double h, ref double B, ref double L, ref double H, ref double X, ref double Y, ref double Z)
        {
            // 地方平面 -> 地方椭球 BLH 与空间直角坐标
            double N = x, E = y, tx = 0, ty = 0, tz = 0;
            // Plane corrections are undone before unprojecting, the reverse of BLHtoxyh; N and E
            // are working copies so x and y stay available for the anomaly step.
            switch ((PaneEnum)datumPar.PaneModel)
            {
                case PaneEnum.Four: xtox_false(datumPar.FourParams, ref N, ref E); break;
                case PaneEnum.TGO: TGO_xtox_false(datumPar.TgoFourParams, ref N, ref E); break;
                case PaneEnum.FreeSurvey: Free_xtox_false(datumPar.FreeFourParams, ref N, ref E); break;
                case PaneEnum.LGOOneStep: xtox_LGOOneStep_false(datumPar.KoreaEightParams, ref N, ref E); break;
            }
            double dH = 0;
            xtoB((ProjectionEnum)datumPar.ProjModel, datumPar.LEAxis, datumPar.LEOblate, datumPar.ProjParams, N, E, h, ref B, ref L, ref dH, datumPar.ProjParams.North, true);
            // The grid correction is keyed by latitude and longitude, which are unknown until the
            // point is unprojected. So the uncorrected N, E is unprojected first, the shift is
            // interpolated there, and the point is unprojected again from N - tx, E - ty. This is
            // a single pass; the shift is not re-evaluated at the corrected position.
            if ((PaneEnum)datumPar.PaneModel == PaneEnum.Grid && datumPar.pXYGrid2 != null && datumPar.pXYGrid2.Interpolate(B, L, ref tx, ref ty, ref tz))
                xtoB((ProjectionEnum)datumPar.ProjModel, datumPar.LEAxis, datumPar.LEOblate, datumPar.ProjParams, N - tx, E - ty, h, ref B, ref L, ref dH, datumPar.ProjParams.North, true);
            // Height comes only from h and the height model; the dH from xtoB is not used. HFix
            // and TGO are evaluated at the incoming x, y, the same grid coordinates BLHtoxyh used
            // after its plane correction, so a round trip adds back the anomaly that was
            // subtracted.
            H = h;
            switch ((HighEnum)datumPar.HeightModel)
            {
                case HighEnum.HFix: H = h + HFixCalus((HFixEnum)datumPar.HFixModel, datumPar.HFixParams, x, y); break;
                case HighEnum.TGO: H = h + TGOHFixCalus(datumPar.TgoHFixParams, x, y); break;
                case HighEnum.FreeSurvey: H = h + FreeHFixCalus(datumPar.FreeHFixParams, B * 180.0 / Math.PI, L * 180.0 / Math.PI); break;
                case HighEnum.Grid:
                    if (datumPar.pHFixGrid != null && datumPar.pHFixGrid.Interpolate(B, L, ref tx, ref ty, ref tz)) H = h + tz;
                    break;
            }
            // Local-ellipsoid XYZ is built from the final B, L, H so xyhtoBLH can apply the
            // inverse datum shift in Cartesian form.
            BtoX(datumPar.LEAxis, datumPar.LEOblate, B, L, H, ref X, ref Y, ref Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XYZ2LocalXYZBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double X84, double Y84, double Z84, ref double X, ref double Y, ref double Z, ref double B, ref double L, ref double H)
        {
            // Earth-centred XYZ from the source datum is shifted into the local datum and then
            // split into local-ellipsoid B, L, H. With ConvertModel None, XtoX leaves the values
            // unchanged.
            X = X84; Y = Y84; Z = Z84;
            XtoX((ConvertEnum)datumPar.ConvertModel, datumPar.SevenParams, ref X, ref Y, ref Z);
            XtoB(datumPar.LEAxis, datumPar.LEOblate, X, Y, Z, ref B, ref L, ref H);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h, ref double Hellip)
        {
            double B54 = 0, L54 = 0;
            // Same as the full BLHtoxyh, returning the local ellipsoidal height before the anomaly
            // is removed in Hellip and discarding the intermediate latitude and longitude.
            BLHtoxyh(datumPar, tempPar, B, L, H, ref x, ref y, ref h, ref B54, ref L54, ref Hellip);
        }
        #endregion


        #region 坐标窗口点表列表框显示格式填充
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string PadIndex(int index)
        { return null; }

        /// <summary>
        /// 字符串转定长两端补空格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string myPadCenter(string strTemp, int len)
        {
            // Width counts characters above 0x7F as two columns. The odd space goes on the right:
            // "ab" with len 7 gives pad 5, so 2 spaces before and 3 after. A string already wider
            // than len is returned untruncated, and a null string fails inside TextWidth.
            int pad = len - TextWidth(strTemp);
            if (pad <= 0) return strTemp;
            return new string(' ', pad / 2) + strTemp + new string(' ', pad - pad / 2);
        }
        /// <summary>
        /// 字符串转定长左端补空格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string myPadLeft(string strTemp, int len)
        {
            // Pads on the left up to the display width; "中" with len 4 has width 2 and gets two
            // leading spaces.
            int pad = len - TextWidth(strTemp);
            return pad <= 0 ? strTemp : new string(' ', pad) + strTemp;
        }

        /// <summary>
        /// 字符串转定长右端补空格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string myPadRight(string strTemp, int len)
        {
            // Pads on the right up to the display width; strings at or over len come back
            // unchanged.
            int pad = len - TextWidth(strTemp);
            return pad <= 0 ? strTemp : strTemp + new string(' ', pad);
        }
        #endregion

        #region 角度制处理系列
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double MyDoubleParser(string str)
        { return double.Parse(str.Trim().Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>
        /// 角度制转换为弧度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DMSParser(int DMStype, string strDMS)
        {
            // DMStype: 0 十进制度, 1 度:分:秒（也可用 ° ' " 或空格分隔）, 2 dd.mmss；S、W 或负号为负
            string s = strDMS.Trim().ToUpper();
            // An S or W anywhere after upper-casing makes the value negative, and the trim removes
            // hemisphere letters and spaces only at the ends. A leading minus then flips the sign
            // again, so "-30S" yields +30 degrees.
            int sign = (s.IndexOfAny(new char[] { 'S', 'W' }) >= 0) ? -1 : 1;
            s = s.Trim('N', 'S', 'E', 'W', ' ');
            if (s.StartsWith("-")) { sign = -sign; s = s.Substring(1); }
            double deg = 0;
            if (DMStype == 2)
                deg = Global.DMS[1].DMS2Deg(MyDoubleParser(s), 4);
            else
            {
                // Every type except 2 goes through this split, so a plain decimal "30.5" is one
                // part and gives 30.5. Part i is divided by 60 to the power i: "30:15:36" gives 30
                // + 15/60 + 36/3600 = 30.26 degrees. A space-separated decimal-degree string is
                // also read this way.
                string[] parts = s.Split(new char[] { ':', '°', '\'', '"', '′', '″', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length; i++)
                    deg += MyDoubleParser(parts[i]) / Math.Pow(60.0, i);
            }
            // Result is in radians; 30.26 degrees gives about 0.5281.
            return sign * deg * Math.PI / 180.0;
        }

        /// <summary>
        /// 弧度转换为角度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Radian2DMS(int DMStype, double Radian, bool IsbuildExtention, bool IsLat)
        {
            // IsbuildExtention: 以 N/S 或 E/W 结尾代替负号
            double deg = Radian * 180.0 / Math.PI;
            // Without the extension a minus prefix carries the sign; with it the sign is dropped
            // and a hemisphere letter is appended, chosen by IsLat. Zero counts as N or E.
            string sign = deg < 0 ? "-" : "";
            string ext = "";
            if (IsbuildExtention)
            {
                ext = IsLat ? (deg < 0 ? "S" : "N") : (deg < 0 ? "W" : "E");
                sign = "";
            }
            deg = Math.Abs(deg);
            string text;
            if (DMStype == 0)
                text = deg.ToString("F9", System.Globalization.CultureInfo.InvariantCulture);
            else if (DMStype == 2)
                text = Global.DMS[1].Deg2DMS(deg, 5).ToString("F9", System.Globalization.CultureInfo.InvariantCulture);
            else
            {
                // Total seconds are rounded to five decimals before splitting, so a value just
                // under a whole minute does not print as 59.99999 seconds. For 30.26 degrees, sec
                // = 108936, d = 30, m = 15 and the remainder is 36, giving "30:15:36.00000".
                // Minutes are padded to two digits; degrees are not.
                double sec = Math.Round(deg * 3600.0, 5);
                int d = (int)(sec / 3600.0);
                int m = (int)((sec - d * 3600.0) / 60.0);
                text = d.ToString() + ":" + m.ToString("00") + ":" + (sec - d * 3600.0 - m * 60.0).ToString("00.00000", System.Globalization.CultureInfo.InvariantCulture);
            }
            return sign + text + ext;
        }

        /// <summary>
        /// 角度制 转换 弧度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetRadian(int nMode, string str, bool bLat)
        { return DMSParser(nMode, str); }

        /// <summary>
        /// 弧度制 转换 角度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RadianStrOut(int nMode, double hu, bool bLat)
        { return Radian2DMS(nMode, hu, false, bLat); }
        #endregion 角度制处理系列


        #region HFixCalus系列函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParOrdered(object points, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParSinglePoint(object points, ref double rms, ref double sigma, ref Matrix D)
        {
            // 单点：常数改正，无多余观测
            return FitHFix((QUADATIACalusH[])points, 1, ref rms, ref sigma, ref D);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZHDHFixPar GetHFixParPolyCurve(QUADATIACalusH[] iXYHh, ref double rms, ref double sigma, ref Matrix D)
        { return FitHFix(iXYHh, 6, ref rms, ref sigma, ref D); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParConstant(object points, ref double rms, ref double sigma, ref Matrix D)
        { return FitHFix((QUADATIACalusH[])points, 1, ref rms, ref sigma, ref D); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParPlane(object points, ref double rms, ref double sigma, ref Matrix D)
        { return FitHFix((QUADATIACalusH[])points, 3, ref rms, ref sigma, ref D); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetHFixPar(QUADATIACalusH[] pXYZArray, HFixEnum Model, ref ZHDHFixPar par, ref Matrix D, ref double rms, ref double sigma)
        {
            // 点的 X、Y 为平面坐标，Z 为大地高，H 为正常高；拟合高程异常 Z - H
            if (pXYZArray.Length < HFixTermCount(Model) || Model == HFixEnum.None) return false;
            // Because of the check above, only the Constant model reaches this branch with a
            // single point, so this path and GetHFixParConstant give the same result.
            if (pXYZArray.Length == 1) { par = GetHFixParSinglePoint(pXYZArray, ref rms, ref sigma, ref D); return true; }
            switch (Model)
            {
                case HFixEnum.Constant: par = GetHFixParConstant(pXYZArray, ref rms, ref sigma, ref D); break;
                case HFixEnum.Curve: par = GetHFixParPolyCurve(pXYZArray, ref rms, ref sigma, ref D); break;
                // Pane and OneStep both take this branch and are fitted as a three-term plane.
                default: par = GetHFixParPlane(pXYZArray, ref rms, ref sigma, ref D); break;
            }
            return true;
        }

        /// <summary>
        /// 根据平面坐标计算起伏差
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double HFixCalus(HFixEnum Model, ZHDHFixPar par, double x, double y, Matrix D, ref double sigma)
        {
            // Propagates precision to (x, y): q = tᵀDt with D the cofactor matrix from the fit,
            // and sigma goes in as the unit-weight error and comes out scaled by √q. For a
            // constant fit over 4 points, D = [[1/4]] and t = [1], so sigma is halved. Model must
            // match the fitted model so t and D have the same size.
            double[] t = HFixTerms(Model, par, x, y);
            double q = 0;
            for (int i = 0; i < t.Length; i++)
                for (int j = 0; j < t.Length; j++)
                    q += t[i] * D[i, j] * t[j];
            sigma = sigma * Math.Sqrt(q);
            return HFixCalus(Model, par, x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetHFixPar(QUADATIACalusH[] pXYZArray, int nUsed, HFixEnum Model, ref ZHDHFixPar par)
        {
            Matrix D = null;
            double rms = 0, sigma = 0;
            // Only the first nUsed points are fitted; an nUsed larger than the array makes
            // Array.Copy throw. The quality outputs D, rms and sigma are discarded.
            QUADATIACalusH[] used = new QUADATIACalusH[nUsed];
            Array.Copy(pXYZArray, used, nUsed);
            return GetHFixPar(used, Model, ref par, ref D, ref rms, ref sigma);
        }
        #endregion HFixCalus系列函数


        #region TGOHFixCalus系列
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetTGOHFixPar(object points, int count, ref TgoHeightFixParams par)
        { return true; }
        #endregion

        #region FreeHFixCalus系列
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetFreeHFixPar(object points, int count, ref QUADATIAFreeHFixPar par)
        { return true; }
        #endregion


        #region PlaneCalus系列函数
        /// <summary>
        /// 根据已知点平面坐标及其大地坐标求平面坐标计算参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetFourPar(QUADATIACalusFour[] pFourArray, int nNum, ref QUADATIAFourPar fPar)
        {
            // Source and target points are packed as interleaved x, y pairs, the layout
            // FitSimilarity2D expects.
            double[] s = new double[2 * nNum], d = new double[2 * nNum];
            for (int i = 0; i < nNum; i++)
            {
                s[2 * i] = pFourArray[i].SX; s[2 * i + 1] = pFourArray[i].SY;
                d[2 * i] = pFourArray[i].DX; d[2 * i + 1] = pFourArray[i].DY;
            }
            double cx = 0, cy = 0, dx = 0, dy = 0, rot = 0, k = 0;
            // Needs at least two points. The fit is centred on the source centroid c: p' = c + d +
            // kR(p − c).
            if (!FitSimilarity2D(s, d, nNum, ref cx, ref cy, ref dx, ref dy, ref rot, ref k)) return false;
            // 以原点为旋转中心
            fPar.ShiftX = cx + dx - k * (Math.Cos(rot) * cx - Math.Sin(rot) * cy);
            fPar.ShiftY = cy + dy - k * (Math.Sin(rot) * cx + Math.Cos(rot) * cy);
            fPar.Rotation = rot;
            fPar.ScaleFactorValue = k;
            return true;
        }

        /// <summary>
        /// 根据已知点平面坐标及其大地坐标求LGO一步法平面计算参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetLGOOneStepPar(ZHDLGOCalusOneStep[] pKoreaEightArray, int nNum, double Lat0, double Lon0, ref QUADATIAKoreaEightPar kPar)
        {
            double[] s = new double[2 * nNum], d = new double[2 * nNum];
            for (int i = 0; i < nNum; i++)
            {
                s[2 * i] = pKoreaEightArray[i].SX; s[2 * i + 1] = pKoreaEightArray[i].SY;
                d[2 * i] = pKoreaEightArray[i].DX; d[2 * i + 1] = pKoreaEightArray[i].DY;
            }
            double cx = 0, cy = 0, dx = 0, dy = 0, rot = 0, k = 0;
            if (!FitSimilarity2D(s, d, nNum, ref cx, ref cy, ref dx, ref dy, ref rot, ref k)) return false;
            // Keeps the centred form: the source centroid becomes the rotation origin used by
            // xtox_LGOOneStep. The rotation is stored in degrees in ScaleFactorT and the scale in
            // Constant, the two fields that xtox_LGOOneStep reads back.
            kPar.OriginX = cx; kPar.OriginY = cy;
            kPar.DeltaX = dx; kPar.DeltaY = dy;
            kPar.ScaleFactorT = rot * 180.0 / Math.PI;
            kPar.Constant = k;
            // Lat0 and Lon0 are converted from radians to degrees and passed through
            // Global.DMS[1].Deg2DMS before storage.
            kPar.Lat0 = Global.DMS[1].Deg2DMS(Lat0 * 180.0 / Math.PI, 6);
            kPar.Lon0 = Global.DMS[1].Deg2DMS(Lon0 * 180.0 / Math.PI, 6);
            return true;
        }

        /// <summary>
        /// 根据已知点平面坐标及其大地坐标求LGO一步法平面计算参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetLGOOneStepSevenPar(ZHDLGOCalusOneStepSeven[] pOneStepSevenArray, ref ZHDLGOOneStepSeven OSSevenPar)
        {
            // 已知点 (X0, Y0, H) 到 (x, y, h) 的三维相似变换，以重心为旋转中心；同时给出旋转角中误差
            int n = pOneStepSevenArray.Length;
            Point3D[] s = new Point3D[n], d = new Point3D[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = new Point3D { X = pOneStepSevenArray[i].X0, Y = pOneStepSevenArray[i].Y0, Z = pOneStepSevenArray[i].H };
                d[i] = new Point3D { X = pOneStepSevenArray[i].x, Y = pOneStepSevenArray[i].y, Z = pOneStepSevenArray[i].h };
            }
            Point3D c = new Point3D();
            Matrix D = null;
            double sigma = 0;
            // Fits a centred seven-parameter transform from (X0, Y0, H) to (x, y, h) and needs at
            // least three points; fewer returns false.
            double[] p = FitSeven(s, d, n, ref c, ref D, ref sigma);
            if (p == null) return false;
            OSSevenPar.OriginX = c.X; OSSevenPar.OriginY = c.Y; OSSevenPar.OriginZ = c.Z;
            OSSevenPar.ShiftX = p[0]; OSSevenPar.ShiftY = p[1]; OSSevenPar.ShiftZ = p[2];
            // Rotations come back in radians and are stored in arc seconds via Rho.
            OSSevenPar.RotationX = p[3] * Rho; OSSevenPar.RotationY = p[4] * Rho; OSSevenPar.RotationZ = p[5] * Rho;
            // Each rotation's standard error is sigma times the square root of its diagonal
            // cofactor entry, also in arc seconds; indices 3 to 5 are the rotation unknowns in
            // FitSeven's order.
            OSSevenPar.RotationXDeviation = sigma * Math.Sqrt(D[3, 3]) * Rho;
            OSSevenPar.RotationYDeviation = sigma * Math.Sqrt(D[4, 4]) * Rho;
            OSSevenPar.RotationZDeviation = sigma * Math.Sqrt(D[5, 5]) * Rho;
            // Scale is stored in parts per million.
            OSSevenPar.ScaleFactorValue = p[6] * 1e6;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetTGOFourPar(object points, int count, ref ZHDTGOFourPar par)
        { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetFreeFourPar(object points, int count, ref QUADATIAFreeFourPar par)
        { return true; }
        #endregion PlaneCalus系列函数

        #region 求七参数

        /// <summary>
        /// 求七参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSevenPar(Point3D[] pXYZSArray, Point3D[] pXYZDArray, ref QUADATIASevenPar sevenPar)
        { return GetSevenPar_Bursa(pXYZSArray.Length, pXYZSArray, pXYZDArray, ref sevenPar); }

        /// <summary>
        /// 求七参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSevenPar(QUADATIACalusSeven[] pSevenArray, ConvertEnum nConvert, ProjectionEnum nModel, QUADATIAProjPars par, double sa, double sf, double da, double df, ref QUADATIASevenPar sevenPar)
        {
            // 已知点：源椭球 BLH 与地方平面 xyh（h 为地方椭球高），均化为空间直角坐标后求参数
            int n = pSevenArray.Length;
            Point3D[] s = new Point3D[n], d = new Point3D[n];
            for (int i = 0; i < n; i++)
            {
                double X = 0, Y = 0, Z = 0, B = 0, L = 0, H = 0;
                // Source point: latitude, longitude and height on the source ellipsoid to
                // earth-centred XYZ.
                BtoX(sa, sf, pSevenArray[i].B, pSevenArray[i].L, pSevenArray[i].H, ref X, ref Y, ref Z);
                s[i] = new Point3D { X = X, Y = Y, Z = Z };
                // Target point: local grid x, y and local ellipsoidal height h unprojected to
                // local BLH and then to XYZ on the local ellipsoid. No plane correction or height
                // model is applied, so the known points must be given in raw projected
                // coordinates.
                xtoB(nModel, da, df, par, pSevenArray[i].x, pSevenArray[i].y, pSevenArray[i].h, ref B, ref L, ref H, par.North, true);
                BtoX(da, df, B, L, H, ref X, ref Y, ref Z);
                d[i] = new Point3D { X = X, Y = Y, Z = Z };
            }
            // Both ellipsoids are stored with the result because XtoX's Molodensky case reads
            // them.
            sevenPar.sa = sa; sevenPar.sf = sf; sevenPar.da = da; sevenPar.df = df;
            switch (nConvert)
            {
                case ConvertEnum.Modensky: return GetSevenPar_Modensky(n, s, d, ref sevenPar);
                case ConvertEnum.MolodenskiBadekas: return GetSevenPar_MolodenskiBadekas(n, s, d, ref sevenPar);
                // None, Onetouch, PolynomialRegression and Bursa all fit the Bursa model.
                default: return GetSevenPar_Bursa(n, s, d, ref sevenPar);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenParCore(object points, int count, ProjectionEnum model, double sourceA, double sourceF, double targetA, double targetF, QUADATIAProjPars par, ref QUADATIASevenPar sevenPar)
        { return true; }

        /// <summary>
        /// 求七参数:标准BURSA
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSevenPar_Bursa(int nNum, Point3D[] pXYZSArray, Point3D[] pXYZDArray, ref QUADATIASevenPar fPar)
        {
            Point3D c = new Point3D();
            Matrix D = null;
            double sigma = 0;
            // Fits the centroid-centred model, which keeps the normal equations well conditioned,
            // and needs at least three points.
            double[] p = FitSeven(pXYZSArray, pXYZDArray, nNum, ref c, ref D, ref sigma);
            if (p == null) return false;
            // 重心化的平移换回以地心为旋转中心
            fPar.OriginX = 0; fPar.OriginY = 0; fPar.OriginZ = 0;
            // Moves the rotation centre from the centroid to the geocentre so X2XBursa can apply
            // the result directly: T' = T − m·c − ε×c in the same sign convention as FitSeven's
            // rows. Each shift line is one component of that formula.
            fPar.ShiftX = p[0] - p[6] * c.X - (p[5] * c.Y - p[4] * c.Z);
            fPar.ShiftY = p[1] - p[6] * c.Y - (-p[5] * c.X + p[3] * c.Z);
            fPar.ShiftZ = p[2] - p[6] * c.Z - (p[4] * c.X - p[3] * c.Y);
            fPar.RotationX = p[3] * Rho; fPar.RotationY = p[4] * Rho; fPar.RotationZ = p[5] * Rho;
            fPar.Scale = p[6] * 1e6;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenPar_Modensky(int count, object sourcePoints, object targetPoints, ref QUADATIASevenPar sevenPar)
        {
            // Molodensky：三个平移，椭球差由 UpdateUVW 给出
            Point3D[] s = (Point3D[])sourcePoints, d = (Point3D[])targetPoints;
            double tx = 0, ty = 0, tz = 0;
            for (int i = 0; i < count; i++)
            {
                tx += d[i].X - s[i].X; ty += d[i].Y - s[i].Y; tz += d[i].Z - s[i].Z;
            }
            sevenPar.OriginX = 0; sevenPar.OriginY = 0; sevenPar.OriginZ = 0;
            sevenPar.ShiftX = tx / count; sevenPar.ShiftY = ty / count; sevenPar.ShiftZ = tz / count;
            sevenPar.RotationX = 0; sevenPar.RotationY = 0; sevenPar.RotationZ = 0;
            sevenPar.Scale = 0;
            return count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenPar_MolodenskiBadekas(int count, object sourcePoints, object targetPoints, ref QUADATIASevenPar sevenPar)
        {
            Point3D c = new Point3D();
            Matrix D = null;
            double sigma = 0;
            // Keeps the centroid as the rotation origin, matching XtoX_MolodenskiBadekas, which
            // subtracts the origin before the Bursa step and adds it back after.
            double[] p = FitSeven((Point3D[])sourcePoints, (Point3D[])targetPoints, count, ref c, ref D, ref sigma);
            if (p == null) return false;
            sevenPar.OriginX = c.X; sevenPar.OriginY = c.Y; sevenPar.OriginZ = c.Z;
            sevenPar.ShiftX = p[0]; sevenPar.ShiftY = p[1]; sevenPar.ShiftZ = p[2];
            sevenPar.RotationX = p[3] * Rho; sevenPar.RotationY = p[4] * Rho; sevenPar.RotationZ = p[5] * Rho;
            sevenPar.Scale = p[6] * 1e6;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ConvertToPoints(object points, int count, object sourcePoints, object targetPoints)
        { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int AdjustAngleStep(ref double angle, double start, int step, double lower, double upper)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double LimitAngle(double angle, double lower, double upper)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ApproachAngle(double angle, double target, double step)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int SearchAngleDirection(double value1, double value2, double value3, double value4, double value5, double value6, object points, int count)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int IterateRotation(object points, int start, int count, object sourcePoints, object targetPoints)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int RefineRotation(object points, int start, int count, object targetPoints)
        { return 0; }
        #endregion

        #region 坐标正反算

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Btox(ProjectionEnum nModel, double ea, double ef, QUADATIAProjPars par, double dB, double dL, ref double H, ref double dx, ref double dy, bool bNorth, bool bEast)
        {
            // 角度为弧度；x 为北坐标，y 为东坐标；bNorth 为北半球（UTM）
            double x = 0, y = 0;
            // Only the cases that break out fall through to the false northing and easting at the
            // end. UTM, Web_Mecator and Hungarian write dx, dy themselves and return, applying
            // their own offsets. Any model without a case, such as CassiniSoldner, returns with
            // dx, dy unchanged.
            switch (nModel)
            {
                case ProjectionEnum.Guas3:
                case ProjectionEnum.Guass6:
                case ProjectionEnum.Guass_Userdefine:
                case ProjectionEnum.TM_South:
                    Gauss_Btox(ea, ef, par.ProjectionHeight, par.BaseConstant, dB, dL, ref H, par.Longitude, ref x, ref y);
                    // South-oriented TM negates both axes of the Gauss result before the false
                    // offsets are added.
                    if (nModel == ProjectionEnum.TM_South) { x = -x; y = -y; }
                    break;
                case ProjectionEnum.Mecator:
                    Mercator_Btox(ea, ef, par.ProjectionHeight, par.BaseConstant, dB, dL, par.Bearing, par.Longitude, ref x, ref y);
                    break;
                case ProjectionEnum.UTM:
                    // UTM adds its own 500000 easting and, in the south, a 10000000 northing, so
                    // par.FalseNorth and FalseEast are not applied.
                    if (bNorth) UTM_Btox(ea, ef, par.ProjectionHeight, par.BaseConstant, dB, dL, par.Longitude, ref dx, ref dy);
                    else UTM_South_Btox(ea, ef, par.ProjectionHeight, par.BaseConstant, dB, dL, par.Longitude, ref dx, ref dy);
                    return;
                case ProjectionEnum.Lambert_1CCP:
                    Lambert_CC1SP_Btox(ea, ef, par.Bearing, par.Longitude, par.Coefficient, dB, dL, ref x, ref y);
                    break;
                case ProjectionEnum.Lambert_2CCP:
                    Lambert_CC2SP_Btox(ea, ef, par.Bearing, par.Longitude, par.Bound1, par.Bound2, dB, dL, ref x, ref y);
                    break;
                case ProjectionEnum.Oblique_Stereo:
                case ProjectionEnum.Double_Stereographic:
                    Stereo_Oblique_Btox(ea, ef, par.Bearing, par.Longitude, par.Coefficient, dB, dL, ref x, ref y);
                    break;
                case ProjectionEnum.Mecator_Oblique:
                    Mecator_Oblique_Btox(ea, ef, par.Bearing, par.Longitude, par.CoefficientC, par.Bound1, par.Bound2, dB, dL, ref x, ref y);
                    break;
                case ProjectionEnum.Mecator_Hotine_Oblique:
                    Mecator_HotineOblique_Btox(ea, ef, par.Bearing, par.Longitude, par.CoefficientC, par.Bound1, par.Bound2, dB, dL, ref x, ref y);
                    break;
                case ProjectionEnum.Web_Mecator:
                    // The ellipsoid's semi-major axis is passed as the sphere radius.
                    Web_Mecator_Btox(par.Bearing, par.Longitude, par.FalseNorth, par.FalseEast, ea, dB, dL, ref dx, ref dy);
                    return;
                case ProjectionEnum.Hungarian:
                    FromGRS67toGaussstoEOVplane(dB, dL, ref dx, ref dy);
                    return;
                default:
                    return;
            }
            dx = x + par.FalseNorth;
            dy = y + par.FalseEast;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtoB(ProjectionEnum nModel, double ea, double ef, QUADATIAProjPars par, double dx, double dy, double dh, ref double dB, ref double dL, ref double dH, bool bNorth, bool bEast)
        {
            // False offsets come off first for the models that Btox adds them to. UTM, Web_Mecator
            // and Hungarian are given the raw dx, dy because they remove their own offsets. For
            // models without a case, dB and dL are left as the caller passed them.
            double x = dx - par.FalseNorth, y = dy - par.FalseEast;
            dH = dh;
            switch (nModel)
            {
                case ProjectionEnum.Guas3:
                case ProjectionEnum.Guass6:
                case ProjectionEnum.Guass_Userdefine:
                case ProjectionEnum.TM_South:
                    // Undoes the axis flip before the Gauss inverse, mirroring Btox.
                    if (nModel == ProjectionEnum.TM_South) { x = -x; y = -y; }
                    Gauss_xtoB(ea, ef, par.ProjectionHeight, par.BaseConstant, x, y, dh, par.Longitude, ref dB, ref dL, ref dH);
                    break;
                case ProjectionEnum.Mecator:
                    Mercator_xtoB(ea, ef, par.ProjectionHeight, par.BaseConstant, x, y, par.Bearing, par.Longitude, ref dB, ref dL);
                    break;
                case ProjectionEnum.UTM:
                    if (bNorth) UTM_xtoB(ea, ef, par.ProjectionHeight, par.BaseConstant, dx, dy, par.Longitude, ref dB, ref dL);
                    else UTM_South_xtoB(ea, ef, par.ProjectionHeight, par.BaseConstant, dx, dy, par.Longitude, ref dB, ref dL);
                    break;
                case ProjectionEnum.Lambert_1CCP:
                    Lambert_CC1SP_xtoB(ea, ef, par.Bearing, par.Longitude, par.Coefficient, x, y, ref dB, ref dL);
                    break;
                case ProjectionEnum.Lambert_2CCP:
                    Lambert_CC2SP_xtoB(ea, ef, par.Bearing, par.Longitude, par.Bound1, par.Bound2, x, y, ref dB, ref dL);
                    break;
                case ProjectionEnum.Oblique_Stereo:
                case ProjectionEnum.Double_Stereographic:
                    Stereo_Oblique_xtoB(ea, ef, par.Bearing, par.Longitude, par.Coefficient, x, y, ref dB, ref dL);
                    break;
                case ProjectionEnum.Mecator_Oblique:
                    Mecator_Oblique_xtoB(ea, ef, par.Bearing, par.Longitude, par.CoefficientC, par.Bound1, par.Bound2, x, y, ref dB, ref dL);
                    break;
                case ProjectionEnum.Mecator_Hotine_Oblique:
                    Mecator_HotineOblique_xtoB(ea, ef, par.Bearing, par.Longitude, par.CoefficientC, par.Bound1, par.Bound2, x, y, ref dB, ref dL);
                    break;
                case ProjectionEnum.Web_Mecator:
                    Web_Mecator_xtoB(par.Bearing, par.Longitude, par.FalseNorth, par.FalseEast, ea, dx, dy, ref dB, ref dL);
                    break;
                case ProjectionEnum.Hungarian:
                    FromGRS67toGaussstoEOVplane_false(dx, dy, ref dB, ref dL);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_BL2xy000(double a, double f, double B, double L, double L0, ref double m_x, ref double m_y)
        {
            // 高斯-克吕格投影（Krüger 级数，六阶），中央子午线尺度 1，无加常数
            double n = f / (2 - f), e = Math.Sqrt(f * (2 - f));
            double A = a / (1 + n) * (1 + n * n / 4 + Math.Pow(n, 4) / 64 + Math.Pow(n, 6) / 256);
            double[] alpha = KruegerAlpha(n);
            double l = L - L0;
            double t = Math.Sinh(Atanh(Math.Sin(B)) - e * Atanh(e * Math.Sin(B)));
            double xi1 = Math.Atan2(t, Math.Cos(l));
            double eta1 = Atanh(Math.Sin(l) / Math.Sqrt(1 + t * t));
            double xi = xi1, eta = eta1;
            for (int j = 1; j <= 6; j++)
            {
                xi += alpha[j - 1] * Math.Sin(2 * j * xi1) * Math.Cosh(2 * j * eta1);
                eta += alpha[j - 1] * Math.Cos(2 * j * xi1) * Math.Sinh(2 * j * eta1);
            }
            m_x = A * xi;
            m_y = A * eta;
        }

        /// <summary>
        /// 高斯投影正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_Btox(double a, double f, double H0, double B0, double B, double L, ref double H, double L0, ref double m_x, ref double m_y)
        {
            // 投影面高 H0：按 B0 处平均曲率半径放大
            double s = HeightScale(a, f, H0, B0);
            Gauss_BL2xy000(a, f, B, L, L0, ref m_x, ref m_y);
            m_x *= s;
            m_y *= s;
        }

        /// <summary>
        /// Mercator正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mercator_Btox(double a, double f, double h, double Bc, double B, double L, double B0, double L0, ref double m_x, ref double m_y)
        {
            // B0 为标准纬线，投影面高 h 按 Bc 处平均曲率半径放大
            double e2 = f * (2 - f), e = Math.Sqrt(e2);
            // k is the parallel radius at the standard parallel B0, scaled for projection height;
            // x is k times isometric latitude, so B = 0 gives x = 0.
            double k = HeightScale(a, f, h, Bc) * a * Math.Cos(B0) / Math.Sqrt(1 - e2 * Math.Sin(B0) * Math.Sin(B0));
            m_x = k * (Atanh(Math.Sin(B)) - e * Atanh(e * Math.Sin(B)));
            m_y = k * (L - L0);
        }


        /// <summary>
        /// UTM正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_Btox(double a, double f, double h, double Bc, double B, double L, double L0, ref double m_x, ref double m_y)
        {
            // Central scale 0.9996 times the height scale, with the 500000 false easting applied
            // here.
            double s = HeightScale(a, f, h, Bc) * 0.9996;
            Gauss_BL2xy000(a, f, B, L, L0, ref m_x, ref m_y);
            m_x *= s;
            m_y = m_y * s + 500000.0;
        }

        /// <summary>
        /// UTM南半球正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_South_Btox(double a, double f, double h, double Bc, double B, double L, double L0, ref double m_x, ref double m_y)
        {
            UTM_Btox(a, f, h, Bc, B, L, L0, ref m_x, ref m_y);
            // Southern UTM is the northern formula plus a 10000000 m false northing.
            m_x += 10000000.0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC1SP_Btox(double a, double f, double B0, double L0, double k0, double B, double L, ref double x, ref double y)
        {
            // One standard parallel at B0: the cone constant n is sin B0, and F fixes the radius
            // so the origin parallel has scale k0.
            double e = Math.Sqrt(f * (2 - f));
            double n = Math.Sin(B0);
            double F = LambertM(e, B0) / (n * Math.Pow(LambertT(e, B0), n));
            LambertForward(a * F * k0, n, e, B0, L0, B, L, ref x, ref y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC2SP_Btox(double a, double f, double B0, double L0, double B1, double B2, double B, double L, ref double x, ref double y)
        {
            // Cone constant from two standard parallels B1, B2; there is no k0, both parallels
            // being true to scale. B0 sets only the origin latitude.
            double e = Math.Sqrt(f * (2 - f));
            double n = (Math.Log(LambertM(e, B1)) - Math.Log(LambertM(e, B2))) / (Math.Log(LambertT(e, B1)) - Math.Log(LambertT(e, B2)));
            double F = LambertM(e, B1) / (n * Math.Pow(LambertT(e, B1), n));
            LambertForward(a * F, n, e, B0, L0, B, L, ref x, ref y);
        }



        /// <summary>
        /// Web_Mecator
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Web_Mecator_Btox(double B0, double L0, double FN, double FE, double R, double B, double L, ref double x, ref double y)
        {
            // 球面墨卡托，半径 R
            x = FN + R * (Math.Log(Math.Tan(Math.PI / 4 + B / 2)) - Math.Log(Math.Tan(Math.PI / 4 + B0 / 2)));
            y = FE + R * (L - L0);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Stereo_Oblique_Btox(double a, double f, double B0, double L0, double k0, double B, double L, ref double m_x, ref double m_y)
        {
            // 斜轴赤面投影（双重投影：先到正形球面）
            double R = 0, n = 0, c = 0, chi0 = 0;
            // The ellipsoid is first mapped conformally onto a sphere of radius R, then projected
            // stereographically from the sphere latitude chi0 of the origin.
            StereoSphere(a, f, B0, ref R, ref n, ref c, ref chi0);
            double e = Math.Sqrt(f * (2 - f));
            double lam = n * (L - L0);
            double w = c * Math.Pow((1 + Math.Sin(B)) / (1 - Math.Sin(B)) * Math.Pow((1 - e * Math.Sin(B)) / (1 + e * Math.Sin(B)), e), n);
            double chi = Math.Asin((w - 1) / (w + 1));
            // At B = B0, L = L0, chi equals chi0 and b = 2, so m_x = m_y = 0 and the origin maps
            // to zero.
            double b = 1 + Math.Sin(chi) * Math.Sin(chi0) + Math.Cos(chi) * Math.Cos(chi0) * Math.Cos(lam);
            m_y = 2 * R * k0 * Math.Cos(chi) * Math.Sin(lam) / b;
            m_x = 2 * R * k0 * (Math.Sin(chi) * Math.Cos(chi0) - Math.Cos(chi) * Math.Sin(chi0) * Math.Cos(lam)) / b;
        }

        /// <summary>
        /// 高斯投影反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_xtoB(double a, double f, double H0, double Bc, double x, double y, double h, double L0, ref double m_B, ref double m_L, ref double m_H)
        {
            double s = HeightScale(a, f, H0, Bc);
            // Divides by the same height scale the forward method multiplied by, so a round trip
            // returns the input. Height passes through unchanged.
            Gauss_xy2BL000(a, f, x / s, y / s, L0, ref m_B, ref m_L);
            m_H = h;
        }


        /// <summary>
        /// Mercator反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mercator_xtoB(double a, double f, double h, double Bc, double x, double y, double B0, double L0, ref double m_B, ref double m_L)
        {
            double e2 = f * (2 - f);
            double k = HeightScale(a, f, h, Bc) * a * Math.Cos(B0) / Math.Sqrt(1 - e2 * Math.Sin(B0) * Math.Sin(B0));
            // x/k is isometric latitude, and its sinh is the tangent of conformal latitude, which
            // TauFromConformal turns into the tangent of geodetic latitude.
            m_B = Math.Atan(TauFromConformal(e2, Math.Sinh(x / k)));
            m_L = L0 + y / k;
        }


        /// <summary>
        /// UTM反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_xtoB(double a, double f, double h, double Bc, double x, double y, double L0, ref double m_B, ref double m_L)
        {
            double s = HeightScale(a, f, h, Bc) * 0.9996;
            // Removes the 500000 false easting and the combined scale before the series inverse.
            Gauss_xy2BL000(a, f, x / s, (y - 500000.0) / s, L0, ref m_B, ref m_L);
        }


        /// <summary>
        /// UTM南半球反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_South_xtoB(double a, double f, double h, double Bc, double x, double y, double L0, ref double m_B, ref double m_L)
        {
            // Removes the southern false northing, then uses the northern inverse.
            UTM_xtoB(a, f, h, Bc, x - 10000000.0, y, L0, ref m_B, ref m_L);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC1SP_xtoB(double a, double f, double B0, double L0, double k0, double x, double y, ref double m_B, ref double m_L)
        {
            double e = Math.Sqrt(f * (2 - f));
            double n = Math.Sin(B0);
            double F = LambertM(e, B0) / (n * Math.Pow(LambertT(e, B0), n));
            // Same constants as Lambert_CC1SP_Btox, so the pair round-trips.
            LambertInverse(a * F * k0, n, e, B0, L0, x, y, ref m_B, ref m_L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC2SP_xtoB(double a, double f, double B0, double L0, double B1, double B2, double x, double y, ref double m_B, ref double m_L)
        {
            double e = Math.Sqrt(f * (2 - f));
            double n = (Math.Log(LambertM(e, B1)) - Math.Log(LambertM(e, B2))) / (Math.Log(LambertT(e, B1)) - Math.Log(LambertT(e, B2)));
            double F = LambertM(e, B1) / (n * Math.Pow(LambertT(e, B1), n));
            LambertInverse(a * F, n, e, B0, L0, x, y, ref m_B, ref m_L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Stereo_Oblique_xtoB(double a, double f, double B0, double L0, double k0, double m_x, double m_y, ref double m_B, ref double m_L)
        {
            double R = 0, n = 0, c = 0, chi0 = 0;
            StereoSphere(a, f, B0, ref R, ref n, ref c, ref chi0);
            double e2 = f * (2 - f), e = Math.Sqrt(e2);
            // The sphere-to-plane inversion is solved first for the sphere latitude chi and
            // longitude; the ellipsoidal latitude is then recovered from isometric latitude.
            double g = 2 * R * k0 * Math.Tan(Math.PI / 4 - chi0 / 2);
            double hh = 4 * R * k0 * Math.Tan(chi0) + g;
            double i = Math.Atan(m_y / (hh + m_x));
            double j = Math.Atan(m_y / (g - m_x)) - i;
            double chi = chi0 + 2 * Math.Atan((m_x - m_y * Math.Tan(j / 2)) / (2 * R * k0));
            m_L = (j + 2 * i) / n + L0;
            double psi = 0.5 * Math.Log((1 + Math.Sin(chi)) / (c * (1 - Math.Sin(chi)))) / n;
            double B = 2 * Math.Atan(Math.Exp(psi)) - Math.PI / 2;
            // A fixed 20 correction steps with no convergence test, each scaled by the derivative
            // of isometric latitude with respect to latitude.
            for (int k = 0; k < 20; k++)
            {
                double psiB = Math.Log(Math.Tan(B / 2 + Math.PI / 4) * Math.Pow((1 - e * Math.Sin(B)) / (1 + e * Math.Sin(B)), e / 2));
                B -= (psiB - psi) * Math.Cos(B) * (1 - e2 * Math.Sin(B) * Math.Sin(B)) / (1 - e2);
            }
            m_B = B;
        }
        #endregion

        #region 斜轴投影
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ObliqueSign(double value)
        { return value < 0 ? -1 : 1; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm1(double value)
        { return (value - 1 / value) / 2; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm2(double value1, double value2)
        {
            // 等角纬度函数 t(φ)，value1 为纬度，value2 为第一偏心率
            double es = value2 * Math.Sin(value1);
            return Math.Tan(Math.PI / 4 - value1 / 2) / Math.Pow((1 - es) / (1 + es), value2 / 2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm3(double value)
        { return (value + 1 / value) / 2; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm4(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm5(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm6(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm7(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm8(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm9(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm10(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm11(double value)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm12(double value)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_Oblique_Btox(double a, double f, double B0, double L0, double Kc, double B1, double B2, double B, double L, ref double x, ref double y)
        {
            // Hotine 斜轴墨卡托（自然原点）：B0、L0 为中心点，B1 为中心线方位角，B2 为改正格网角
            HotineOblique(a, f, B0, L0, Kc, B1, B2, false, false, B, L, ref x, ref y);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_Oblique_xtoB(double a, double f, double B0, double L0, double Kc, double B1, double B2, double x, double y, ref double B, ref double L)
        {
            HotineOblique(a, f, B0, L0, Kc, B1, B2, false, true, x, y, ref B, ref L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_HotineOblique_Btox(double a, double f, double B0, double L0, double Kc, double B1, double B2, double B, double L, ref double x, ref double y)
        {
            // Hotine 斜轴墨卡托（原点在中心点）
            HotineOblique(a, f, B0, L0, Kc, B1, B2, true, false, B, L, ref x, ref y);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_HotineOblique_xtoB(double a, double f, double B0, double L0, double Kc, double B1, double B2, double x, double y, ref double B, ref double L)
        {
            HotineOblique(a, f, B0, L0, Kc, B1, B2, true, true, x, y, ref B, ref L);
        }


        /// <summary>
        /// Web_Mecator
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Web_Mecator_xtoB(double B0, double L0, double FN, double FE, double R, double x, double y, ref double B, ref double L)
        {
            // Inverse of Web_Mecator_Btox: x = FN gives B = B0, and y = FE gives L = L0.
            B = 2 * Math.Atan(Math.Exp((x - FN) / R + Math.Log(Math.Tan(Math.PI / 4 + B0 / 2)))) - Math.PI / 2;
            L = L0 + (y - FE) / R;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]        
        public static void AddReelNumber(ProjectionEnum nModel, QUADATIAProjPars par, ref double dy)
        {
            // 高斯、UTM 投影的东坐标前加带号
            if (nModel <= ProjectionEnum.Guass_Userdefine || nModel == ProjectionEnum.UTM || nModel == ProjectionEnum.TM_South)
                dy += par.ZoneNumber * 1000000.0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteReelNumber(ProjectionEnum nModel, QUADATIAProjPars par, ref double dy)
        {
            // Removes exactly what AddReelNumber adds, so par.ZoneNumber must be the same for both
            // calls.
            if (nModel <= ProjectionEnum.Guass_Userdefine || nModel == ProjectionEnum.UTM || nModel == ProjectionEnum.TM_South)
                dy -= par.ZoneNumber * 1000000.0;
        }
        #endregion
        #region 大地坐标与空间直角坐标
        /// <summary>
        /// BL-XYZ
        /// 大地坐标正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BtoX(double a, double f, double B, double L, double H, ref double m_X, ref double m_Y, ref double m_Z)
        {
            double e2 = f * (2 - f);
            // N is the prime vertical radius of curvature. B = 0, L = 0, H = 0 gives X = a, Y = Z
            // = 0.
            double N = a / Math.Sqrt(1 - e2 * Math.Sin(B) * Math.Sin(B));
            m_X = (N + H) * Math.Cos(B) * Math.Cos(L);
            m_Y = (N + H) * Math.Cos(B) * Math.Sin(L);
            m_Z = (N * (1 - e2) + H) * Math.Sin(B);
        }

        /// <summary>
        /// XYZ-BL
        /// 大地坐标反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoB(double A, double f, double X, double Y, double Z, ref double B, ref double L, ref double H)
        {
            double e2 = f * (2 - f);
            double p = Math.Sqrt(X * X + Y * Y);
            L = Atn180to180(Y, X);
            // Starts from the latitude a point on the ellipsoid surface would have and runs 10
            // fixed refinements. The height formula does not divide by cos B, so it stays finite
            // at the poles. L lies in (−π, π].
            B = Math.Atan2(Z, p * (1 - e2));
            for (int i = 0; i < 10; i++)
            {
                double N = A / Math.Sqrt(1 - e2 * Math.Sin(B) * Math.Sin(B));
                B = Math.Atan2(Z + N * e2 * Math.Sin(B), p);
            }
            H = p * Math.Cos(B) + Z * Math.Sin(B) - A * Math.Sqrt(1 - e2 * Math.Sin(B) * Math.Sin(B));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn0to360(double Y, double X)
        {
            double a = Math.Atan2(Y, X);
            // Maps atan2's (−π, π] onto [0, 2π): Y = −1, X = 0 gives 3π/2.
            return a < 0 ? a + 2 * Math.PI : a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn180to180(double Y, double X)
        { return Math.Atan2(Y, X); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn90to90(double Y, double X)
        { return X == 0 ? Math.Sign(Y) * Math.PI / 2 : Math.Atan(Y / X); }
        #endregion

        #region 空间直角坐标系三维坐标系转换
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX(ConvertEnum nModel, QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // Only three models change the coordinates; None, Onetouch and PolynomialRegression
            // return XYZ untouched. Molodensky works through geodetic coordinates on the two
            // ellipsoids stored in the parameters.
            switch (nModel)
            {
                case ConvertEnum.Bursa: X2XBursa(sPar, ref X, ref Y, ref Z); break;
                case ConvertEnum.Modensky: Molodensky(sPar.ShiftX, sPar.ShiftY, sPar.ShiftZ, sPar.sa, sPar.sf, sPar.da, sPar.df, ref X, ref Y, ref Z); break;
                case ConvertEnum.MolodenskiBadekas: XtoX_MolodenskiBadekas(sPar, ref X, ref Y, ref Z); break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple__(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { X2XBursa(sPar, ref X, ref Y, ref Z); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_MolodenskiBadekas(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // 绕 (X0, Y0, Z0) 旋转缩放后平移
            double u = X - sPar.OriginX, v = Y - sPar.OriginY, w = Z - sPar.OriginZ;
            X2XBursa(sPar, ref u, ref v, ref w);
            X = u + sPar.OriginX; Y = v + sPar.OriginY; Z = w + sPar.OriginZ;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple111(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // 尺度同时作用于旋转项：X' = T + (1+m)(X + εX)
            double m = 1 + sPar.Scale * 1e-6, ex = sPar.RotationX / Rho, ey = sPar.RotationY / Rho, ez = sPar.RotationZ / Rho;
            // Unlike X2XBursa, the scale here multiplies the rotated vector, so the rotation terms
            // are scaled too.
            double x = X + ez * Y - ey * Z, y = -ez * X + Y + ex * Z, z = ey * X - ex * Y + Z;
            X = sPar.ShiftX + m * x; Y = sPar.ShiftY + m * y; Z = sPar.ShiftZ + m * z;
        }

        /// <summary>
        /// 正求解
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void X2XBursa(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // 布尔莎模型（坐标系旋转，旋转角为秒，尺度为 ppm）：X' = T + (1+m)X + εX
            double m = sPar.Scale * 1e-6, ex = sPar.RotationX / Rho, ey = sPar.RotationY / Rho, ez = sPar.RotationZ / Rho;
            // Small-angle linear form, with rotations in arc seconds and scale in ppm. RotationZ =
            // 1″ gives ez ≈ 4.848e-6, which adds about 4.85 m to X at Y = 1000000 m. FitSeven's
            // rows and the shift conversion in GetSevenPar_Bursa use this same sign convention.
            double x = sPar.ShiftX + (1 + m) * X + ez * Y - ey * Z;
            double y = sPar.ShiftY - ez * X + (1 + m) * Y + ex * Z;
            double z = sPar.ShiftZ + ey * X - ex * Y + (1 + m) * Z;
            X = x; Y = y; Z = z;
        }
        /// <summary>
        /// 反求解
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void X2XBursa_Inverse(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            double m = 1 + sPar.Scale * 1e-6, ex = sPar.RotationX / Rho, ey = sPar.RotationY / Rho, ez = sPar.RotationZ / Rho;
            // Inverts by solving the 3×3 linear system built from the same coefficients as
            // X2XBursa rather than negating the parameters, so forward then inverse returns the
            // input to rounding.
            Solve3(m, ez, -ey, -ez, m, ex, ey, -ex, m, X - sPar.ShiftX, Y - sPar.ShiftY, Z - sPar.ShiftZ, ref X, ref Y, ref Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple_False(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // XtoX_Bursa_Simple111 的逆
            double m = 1 + sPar.Scale * 1e-6, ex = sPar.RotationX / Rho, ey = sPar.RotationY / Rho, ez = sPar.RotationZ / Rho;
            // Coefficient matrix is Simple111's: every rotation term is multiplied by the scale.
            Solve3(m, m * ez, -m * ey, -m * ez, m, m * ex, m * ey, -m * ex, m, X - sPar.ShiftX, Y - sPar.ShiftY, Z - sPar.ShiftZ, ref X, ref Y, ref Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple_False__(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { X2XBursa_Inverse(sPar, ref X, ref Y, ref Z); }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_MolodenskiBadekas_Reverse(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // Removes the rotation origin, inverts the Bursa step about it, and restores the
            // origin, undoing XtoX_MolodenskiBadekas.
            double u = X - sPar.OriginX, v = Y - sPar.OriginY, w = Z - sPar.OriginZ;
            X2XBursa_Inverse(sPar, ref u, ref v, ref w);
            X = u + sPar.OriginX; Y = v + sPar.OriginY; Z = w + sPar.OriginZ;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            // 严密旋转矩阵 R = Rx·Ry·Rz：X' = T + (1+m)RX
            double[,] r = BursaRotation(sPar);
            // Uses the full rotation matrix rather than the small-angle form, so large rotations
            // are handled exactly.
            double m = 1 + sPar.Scale * 1e-6;
            double x = sPar.ShiftX + m * (r[0, 0] * X + r[0, 1] * Y + r[0, 2] * Z);
            double y = sPar.ShiftY + m * (r[1, 0] * X + r[1, 1] * Y + r[1, 2] * Z);
            double z = sPar.ShiftZ + m * (r[2, 0] * X + r[2, 1] * Y + r[2, 2] * Z);
            X = x; Y = y; Z = z;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_False(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        {
            double[,] r = BursaRotation(sPar);
            double m = 1 + sPar.Scale * 1e-6;
            // The rotation matrix is orthogonal, so its transpose (indices swapped below) inverts
            // it after removing the shift and dividing by the scale.
            double u = (X - sPar.ShiftX) / m, v = (Y - sPar.ShiftY) / m, w = (Z - sPar.ShiftZ) / m;
            X = r[0, 0] * u + r[1, 0] * v + r[2, 0] * w;
            Y = r[0, 1] * u + r[1, 1] * v + r[2, 1] * w;
            Z = r[0, 2] * u + r[1, 2] * v + r[2, 2] * w;
        }
        #endregion 空间直角坐标系三维坐标系转换

        #region 平面坐标系转换
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox(QUADATIAFourPar fPar, ref double x, ref double y)
        {
            // 四参数：x' = DX + K(x cosT - y sinT), y' = DY + K(x sinT + y cosT)，T 为弧度
            Similarity2D(0, 0, fPar.ShiftX, fPar.ShiftY, fPar.Rotation, fPar.ScaleFactorValue, false, ref x, ref y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_LGOOneStep(QUADATIAKoreaEightPar kPar, ref double x, ref double y)
        {
            // 绕 (X0, Y0) 旋转缩放，再平移 (Dx, Dy)；旋转角为度
            Similarity2D(kPar.OriginX, kPar.OriginY, kPar.DeltaX, kPar.DeltaY, kPar.ScaleFactorT * Math.PI / 180.0, kPar.Constant, false, ref x, ref y);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_LGOOneStep_false(QUADATIAKoreaEightPar kPar, ref double x, ref double y)
        {
            // Same parameters as xtox_LGOOneStep, with the inverse flag set.
            Similarity2D(kPar.OriginX, kPar.OriginY, kPar.DeltaX, kPar.DeltaY, kPar.ScaleFactorT * Math.PI / 180.0, kPar.Constant, true, ref x, ref y);
        }

        /// <summary>
        /// By its signature this is the partner of xtox: it takes the same QUADATIAFourPar and edits
        /// x and y in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_false(QUADATIAFourPar fPar, ref double x, ref double y)
        {
            // Subtracts the shift, rotates by −Rotation and divides by ScaleFactorValue; a zero
            // scale gives non-finite results.
            Similarity2D(0, 0, fPar.ShiftX, fPar.ShiftY, fPar.Rotation, fPar.ScaleFactorValue, true, ref x, ref y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TGO_xtox(ZHDTGOFourPar tfPar, ref double x, ref double y)
        {
            // 绕原点 (X0, Y0) 旋转缩放，再平移
            Similarity2D(tfPar.OriginX, tfPar.OriginY, tfPar.ShiftX, tfPar.ShiftY, tfPar.Rotation, tfPar.ScaleFactorValue, false, ref x, ref y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TGO_xtox_false(ZHDTGOFourPar tfPar, ref double x, ref double y)
        {
            // Inverse of TGO_xtox with the same origin, shift, rotation and scale.
            Similarity2D(tfPar.OriginX, tfPar.OriginY, tfPar.ShiftX, tfPar.ShiftY, tfPar.Rotation, tfPar.ScaleFactorValue, true, ref x, ref y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Free_xtox(QUADATIAFreeFourPar fPar, ref double x, ref double y)
        {
            // Same centred similarity as TGO_xtox, with FreeFourParams.
            Similarity2D(fPar.OriginX, fPar.OriginY, fPar.ShiftX, fPar.ShiftY, fPar.Rotation, fPar.ScaleFactorValue, false, ref x, ref y);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Free_xtox_false(QUADATIAFreeFourPar fpar, ref double x, ref double y)
        {
            // Inverse of Free_xtox.
            Similarity2D(fpar.OriginX, fpar.OriginY, fpar.ShiftX, fpar.ShiftY, fpar.Rotation, fpar.ScaleFactorValue, true, ref x, ref y);
        }
        #endregion

        #region 高程异常转换类型
        /// <summary>
        /// 按照参数计算总高程异常
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double HFixCalus(HFixEnum Model, ZHDHFixPar par, double x, double y)
        {
            // ζ = A1 + A2·dx + A3·dy + A4·dx² + A5·dy² + A6·dx·dy，dx、dy 相对 (X0, Y0)
            double[] t = HFixTerms(Model, par, x, y);
            // Only as many coefficients are used as the model has terms: Constant uses Alpha, Pane
            // and OneStep add Beta and Gamma, Curve uses all six, and None yields 0. A constant
            // model with Alpha = 12.3 gives 12.3 everywhere.
            double[] A = { par.Alpha, par.Beta, par.Gamma, par.Delta, par.Epsilon, par.Zeta };
            double z = 0;
            for (int i = 0; i < t.Length; i++) z += A[i] * t[i];
            return z;
        }

        /// <summary>
        /// TGO-HFix计算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TGOHFixCalus(TgoHeightFixParams par, double x, double y)
        {
            // 常数 H0 加北向、东向坡度（原点 N0, E0）
            return par.H0Tgo + par.KbTgo * (x - par.N0Tgo) + par.KlTgo * (y - par.E0Tgo);
        }

        /// <summary>
        /// Free-HFix计算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FreeHFixCalus(QUADATIAFreeHFixPar par, double dB, double dL)
        {
            // 常数 H0 加纬度、经度方向坡度（度，原点 B0, L0）
            return par.Height0 + par.ScaleBias * (dB - par.Bias0) + par.ScaleLinear * (dL - par.Longitude0);
        }
        #endregion
        #region 计算辅助
        // 每弧度的秒数
        private const double Rho = 180.0 * 3600.0 / Math.PI;
        // EOV 中心点（GRS67）
        private const double EOV_B0 = (47.0 + 8.0 / 60.0 + 39.8174 / 3600.0) * Math.PI / 180.0;
        /// <summary>
        /// Centre point in radians, passed as the origin to the Hotine projection in both EOV
        /// methods.
        /// </summary>
        private const double EOV_L0 = (19.0 + 2.0 / 60.0 + 54.8584 / 3600.0) * Math.PI / 180.0;

        // 显示宽度：全角字符占两格
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int TextWidth(string str)
        {
            int w = 0;
            // Any character above 0x7F counts as two columns, including accented Latin letters
            // such as é, not only CJK.
            foreach (char ch in str) w += ch > 0x7F ? 2 : 1;
            return w;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double Atanh(double x)
        { return 0.5 * Math.Log((1 + x) / (1 - x)); }

        // 投影面高 h 的尺度：(R + h) / R，R 为 B 处平均曲率半径
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double HeightScale(double a, double f, double h, double B)
        {
            double e2 = f * (2 - f);
            // R is the Gaussian mean radius at latitude B, the geometric mean of the meridian and
            // prime vertical radii.
            double R = a * Math.Sqrt(1 - e2) / (1 - e2 * Math.Sin(B) * Math.Sin(B));
            return (R + h) / R;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[] KruegerAlpha(double n)
        {
            double n2 = n * n, n3 = n2 * n, n4 = n3 * n, n5 = n4 * n, n6 = n5 * n;
            // Sixth-order coefficients of the forward Krüger series in third flattening n,
            // consumed in order by Gauss_BL2xy000.
            return new double[] {
                n / 2 - 2 * n2 / 3 + 5 * n3 / 16 + 41 * n4 / 180 - 127 * n5 / 288 + 7891 * n6 / 37800,
                13 * n2 / 48 - 3 * n3 / 5 + 557 * n4 / 1440 + 281 * n5 / 630 - 1983433 * n6 / 1935360,
                61 * n3 / 240 - 103 * n4 / 140 + 15061 * n5 / 26880 + 167603 * n6 / 181440,
                49561 * n4 / 161280 - 179 * n5 / 168 + 6601661 * n6 / 7257600,
                34729 * n5 / 80640 - 3418889 * n6 / 1995840,
                212378941 * n6 / 319334400 };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[] KruegerBeta(double n)
        {
            double n2 = n * n, n3 = n2 * n, n4 = n3 * n, n5 = n4 * n, n6 = n5 * n;
            // Matching coefficients for the inverse series used by Gauss_xy2BL000.
            return new double[] {
                n / 2 - 2 * n2 / 3 + 37 * n3 / 96 - n4 / 360 - 81 * n5 / 512 + 96199 * n6 / 604800,
                n2 / 48 + n3 / 15 - 437 * n4 / 1440 + 46 * n5 / 105 - 1118711 * n6 / 3870720,
                17 * n3 / 480 - 37 * n4 / 840 - 209 * n5 / 4480 + 5569 * n6 / 90720,
                4397 * n4 / 161280 - 11 * n5 / 504 - 830251 * n6 / 7257600,
                4583 * n5 / 161280 - 108847 * n6 / 3991680,
                20648693 * n6 / 638668800 };
        }

        // Gauss_BL2xy000 的反算
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Gauss_xy2BL000(double a, double f, double x, double y, double L0, ref double B, ref double L)
        {
            double n = f / (2 - f), e2 = f * (2 - f);
            double A = a / (1 + n) * (1 + n * n / 4 + Math.Pow(n, 4) / 64 + Math.Pow(n, 6) / 256);
            double[] beta = KruegerBeta(n);
            // Removes the rectifying radius and subtracts the inverse series to get the spherical
            // transverse Mercator coordinates, then recovers the tangent of conformal latitude and
            // the longitude offset.
            double xi = x / A, eta = y / A, xi1 = xi, eta1 = eta;
            for (int j = 1; j <= 6; j++)
            {
                xi1 -= beta[j - 1] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                eta1 -= beta[j - 1] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            double tau1 = Math.Sin(xi1) / Math.Sqrt(Math.Sinh(eta1) * Math.Sinh(eta1) + Math.Cos(xi1) * Math.Cos(xi1));
            B = Math.Atan(TauFromConformal(e2, tau1));
            L = L0 + Math.Atan2(Math.Sinh(eta1), Math.Cos(xi1));
        }

        // 由等角纬度正切 τ' 求大地纬度正切 τ（牛顿迭代）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double TauFromConformal(double e2, double tau1)
        {
            // Newton iteration for the geodetic-latitude tangent, starting from the conformal
            // value and stopping after 10 steps or once the step falls below 1e-14. With e2 = 0
            // the first step is zero and tau1 is returned unchanged.
            double e = Math.Sqrt(e2), tau = tau1;
            for (int i = 0; i < 10; i++)
            {
                double sigma = Math.Sinh(e * Atanh(e * tau / Math.Sqrt(1 + tau * tau)));
                double taui = tau * Math.Sqrt(1 + sigma * sigma) - sigma * Math.Sqrt(1 + tau * tau);
                double d = (tau1 - taui) / Math.Sqrt(1 + taui * taui) * (1 + (1 - e2) * tau * tau) / ((1 - e2) * Math.Sqrt(1 + tau * tau));
                tau += d;
                if (Math.Abs(d) < 1e-14) break;
            }
            return tau;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double LambertM(double e, double B)
        { return Math.Cos(B) / Math.Sqrt(1 - e * e * Math.Sin(B) * Math.Sin(B)); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double LambertT(double e, double B)
        { return ObliqueTerm2(B, e); }

        // 兰勃特正形圆锥：aF 为 a·F·k0，原点纬度 B0
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LambertForward(double aF, double n, double e, double B0, double L0, double B, double L, ref double x, ref double y)
        {
            // x is measured north from the origin parallel as r0 − r·cos θ, and y east of the
            // central meridian.
            double r0 = aF * Math.Pow(LambertT(e, B0), n), r = aF * Math.Pow(LambertT(e, B), n);
            double theta = n * (L - L0);
            x = r0 - r * Math.Cos(theta);
            y = r * Math.Sin(theta);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LambertInverse(double aF, double n, double e, double B0, double L0, double x, double y, ref double B, ref double L)
        {
            double r0 = aF * Math.Pow(LambertT(e, B0), n);
            // The sign of n handles cones with their apex in the south. Latitude comes from 20
            // fixed steps of the standard conformal-latitude iteration, with no convergence test.
            double s = Math.Sign(n);
            double r = s * Math.Sqrt(y * y + (r0 - x) * (r0 - x));
            double t = Math.Pow(r / aF, 1 / n);
            double theta = Math.Atan2(s * y, s * (r0 - x));
            B = Math.PI / 2 - 2 * Math.Atan(t);
            for (int i = 0; i < 20; i++)
                B = Math.PI / 2 - 2 * Math.Atan(t * Math.Pow((1 - e * Math.Sin(B)) / (1 + e * Math.Sin(B)), e / 2));
            L = theta / n + L0;
        }

        // 斜轴赤面投影的正形球面：半径 R、n、c 与原点的球面纬度 χ0
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StereoSphere(double a, double f, double B0, ref double R, ref double n, ref double c, ref double chi0)
        {
            double e2 = f * (2 - f), e = Math.Sqrt(e2), s0 = Math.Sin(B0);
            double rho0 = a * (1 - e2) / Math.Pow(1 - e2 * s0 * s0, 1.5), nu0 = a / Math.Sqrt(1 - e2 * s0 * s0);
            // R is the geometric mean of the meridian and prime vertical radii at the origin, and
            // n stretches longitude. c is chosen so the origin's sphere latitude chi0 comes out
            // consistent with the sphere mapping used in the forward and inverse formulas.
            R = Math.Sqrt(rho0 * nu0);
            n = Math.Sqrt(1 + e2 * Math.Pow(Math.Cos(B0), 4) / (1 - e2));
            double w1 = Math.Pow((1 + s0) / (1 - s0) * Math.Pow((1 - e * s0) / (1 + e * s0), e), n);
            double sinChi = (w1 - 1) / (w1 + 1);
            c = (n + s0) * (1 - sinChi) / ((n - s0) * (1 + sinChi));
            double w2 = c * w1;
            chi0 = Math.Asin((w2 - 1) / (w2 + 1));
        }

        // Hotine 斜轴墨卡托；bCenter 为原点在中心点（否则在自然原点），bInverse 为反算（p1、p2 为 x、y）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HotineOblique(double a, double f, double Bc, double Lc, double kc, double alphac, double gammac, bool bCenter, bool bInverse, double p1, double p2, ref double r1, ref double r2)
        {
            double e2 = f * (2 - f), e = Math.Sqrt(e2), sc = Math.Sin(Bc);
            double B = Math.Sqrt(1 + e2 * Math.Pow(Math.Cos(Bc), 4) / (1 - e2));
            double A = a * B * kc * Math.Sqrt(1 - e2) / (1 - e2 * sc * sc);
            double t0 = ObliqueTerm2(Bc, e);
            // D is clamped to at least 1 so the square root of D² − 1 stays real near the equator.
            // F takes the sign of the centre latitude.
            double D = Math.Max(B * Math.Sqrt(1 - e2) / (Math.Cos(Bc) * Math.Sqrt(1 - e2 * sc * sc)), 1);
            double F = D + Math.Sqrt(D * D - 1) * ObliqueSign(Bc);
            double H = F * Math.Pow(t0, B);
            double G = ObliqueTerm1(F);
            double gamma0 = Math.Asin(Math.Sin(alphac) / D);
            // asin(G·tanγ0)，写成 atan2 以便方位角为 90° 时仍然稳定
            double lambda0 = Lc - Math.Atan2(G * Math.Sin(alphac), D * Math.Abs(Math.Cos(alphac))) / B;
            // For a centre origin, uc is the distance along the centre line from the natural
            // origin to the centre point, and is removed from u. It is zero for the natural
            // origin.
            double uc = bCenter ? Math.Abs(A / B * Math.Atan2(Math.Sqrt(D * D - 1), Math.Cos(alphac))) * ObliqueSign(Bc) : 0;
            if (!bInverse)
            {
                // Q, S, T, V and U are the Hotine intermediates: u runs along the centre line and
                // v across it. The final pair rotates by the grid angle gammac to give rectified x
                // and y.
                double Q = H / Math.Pow(ObliqueTerm2(p1, e), B);
                double S = ObliqueTerm1(Q), T = ObliqueTerm3(Q);
                double V = Math.Sin(B * (p2 - lambda0));
                double U = (-V * Math.Cos(gamma0) + S * Math.Sin(gamma0)) / T;
                double v = A * Math.Log((1 - U) / (1 + U)) / (2 * B);
                double u = A * Math.Atan2(S * Math.Cos(gamma0) + V * Math.Sin(gamma0), Math.Cos(B * (p2 - lambda0))) / B - uc;
                r1 = u * Math.Cos(gammac) - v * Math.Sin(gammac);
                r2 = v * Math.Cos(gammac) + u * Math.Sin(gammac);
            }
            else
            {
                // The rectifying rotation is undone first and uc restored, then Q, S, T, V and U
                // are rebuilt from u, v. The series below turns conformal latitude chi into
                // geodetic latitude with terms up to e⁸.
                double v = p2 * Math.Cos(gammac) - p1 * Math.Sin(gammac);
                double u = p1 * Math.Cos(gammac) + p2 * Math.Sin(gammac) + uc;
                double Q = Math.Exp(-B * v / A);
                double S = ObliqueTerm1(Q), T = ObliqueTerm3(Q);
                double V = Math.Sin(B * u / A);
                double U = (V * Math.Cos(gamma0) + S * Math.Sin(gamma0)) / T;
                double t = Math.Pow(H / Math.Sqrt((1 + U) / (1 - U)), 1 / B);
                double chi = Math.PI / 2 - 2 * Math.Atan(t);
                double e4 = e2 * e2, e6 = e4 * e2, e8 = e6 * e2;
                r1 = chi + Math.Sin(2 * chi) * (e2 / 2 + 5 * e4 / 24 + e6 / 12 + 13 * e8 / 360)
                         + Math.Sin(4 * chi) * (7 * e4 / 48 + 29 * e6 / 240 + 811 * e8 / 11520)
                         + Math.Sin(6 * chi) * (7 * e6 / 120 + 81 * e8 / 1120)
                         + Math.Sin(8 * chi) * (4279 * e8 / 161280);
                r2 = lambda0 - Math.Atan2(S * Math.Cos(gamma0) - V * Math.Sin(gamma0), Math.Cos(B * u / A)) / B;
            }
        }

        // 严密旋转矩阵 Rx·Ry·Rz（坐标系旋转）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[,] BursaRotation(QUADATIASevenPar sPar)
        {
            // Rotations arrive in arc seconds and are converted to radians. The product Rx·Ry·Rz
            // is taken in that order, and swapping the order changes the result for large angles.
            double a = sPar.RotationX / Rho, b = sPar.RotationY / Rho, c = sPar.RotationZ / Rho;
            Matrix<double> rx = Matrix<double>.Build.DenseOfArray(new double[,] { { 1, 0, 0 }, { 0, Math.Cos(a), Math.Sin(a) }, { 0, -Math.Sin(a), Math.Cos(a) } });
            Matrix<double> ry = Matrix<double>.Build.DenseOfArray(new double[,] { { Math.Cos(b), 0, -Math.Sin(b) }, { 0, 1, 0 }, { Math.Sin(b), 0, Math.Cos(b) } });
            Matrix<double> rz = Matrix<double>.Build.DenseOfArray(new double[,] { { Math.Cos(c), Math.Sin(c), 0 }, { -Math.Sin(c), Math.Cos(c), 0 }, { 0, 0, 1 } });
            return (rx * ry * rz).ToArray();
        }

        // 解三阶线性方程组（按行给出系数）
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Solve3(double a11, double a12, double a13, double a21, double a22, double a23, double a31, double a32, double a33, double b1, double b2, double b3, ref double X, ref double Y, ref double Z)
        {
            // Solves the system with Math.NET's matrix Solve and writes the three unknowns back
            // into X, Y and Z.
            Vector<double> r = Matrix<double>.Build.DenseOfArray(new double[,] { { a11, a12, a13 }, { a21, a22, a23 }, { a31, a32, a33 } })
                .Solve(Vector<double>.Build.Dense(new double[] { b1, b2, b3 }));
            X = r[0]; Y = r[1]; Z = r[2];
        }

        // Molodensky 大地坐标变换：平移 (tx, ty, tz)，椭球 (a1, f1) -> (a2, f2)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Molodensky(double tx, double ty, double tz, double a1, double f1, double a2, double f2, ref double X, ref double Y, ref double Z)
        {
            double B = 0, L = 0, H = 0;
            // Converts to geodetic coordinates on the first ellipsoid, applies the Molodensky
            // latitude, longitude and height increments for the shift and the change in a and f,
            // then rebuilds XYZ on the second ellipsoid.
            XtoB(a1, f1, X, Y, Z, ref B, ref L, ref H);
            double e2 = f1 * (2 - f1), sB = Math.Sin(B), cB = Math.Cos(B), sL = Math.Sin(L), cL = Math.Cos(L);
            double W = Math.Sqrt(1 - e2 * sB * sB), nu = a1 / W, rho = a1 * (1 - e2) / (W * W * W), b1 = a1 * (1 - f1);
            double da = a2 - a1, df = f2 - f1;
            double dB = (-tx * sB * cL - ty * sB * sL + tz * cB + da * nu * e2 * sB * cB / a1 + df * (rho * a1 / b1 + nu * b1 / a1) * sB * cB) / (rho + H);
            double dL = (-tx * sL + ty * cL) / ((nu + H) * cB);
            double dH = tx * cB * cL + ty * cB * sL + tz * sB - da * a1 / nu + df * b1 / a1 * nu * sB * sB;
            BtoX(a2, f2, B + dB, L + dL, H + dH, ref X, ref Y, ref Z);
        }

        // 平面相似变换：p' = o + d + kR(p - o)；bInverse 为反算
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Similarity2D(double ox, double oy, double dx, double dy, double rot, double k, bool bInverse, ref double x, ref double y)
        {
            // With origin (0, 0), shift (10, 0), rotation 90° and k = 2, the point (1, 0) maps to
            // (10, 2); the inverse branch subtracts the shift, rotates by −rot and divides by k,
            // returning (1, 0).
            double c = Math.Cos(rot), s = Math.Sin(rot), u, v;
            if (!bInverse)
            {
                u = x - ox; v = y - oy;
                x = ox + dx + k * (c * u - s * v);
                y = oy + dy + k * (s * u + c * v);
            }
            else
            {
                u = x - ox - dx; v = y - oy - dy;
                x = ox + (c * u + s * v) / k;
                y = oy + (-s * u + c * v) / k;
            }
        }

        // 最小二乘：返回参数，D 为协因数阵，sigma 为单位权中误差
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Vector<double> LeastSquares(Matrix<double> A, Vector<double> l, ref double rms, ref double sigma, ref Matrix D)
        {
            // Solves the normal equations by explicit inverse. rms divides the squared residuals
            // by the number of observations, while sigma divides by the redundancy and is 0 when
            // there is none. D is the unscaled cofactor matrix.
            Matrix<double> Q = A.TransposeThisAndMultiply(A).Inverse();
            Vector<double> x = Q * A.TransposeThisAndMultiply(l);
            Vector<double> v = A * x - l;
            double vv = v.DotProduct(v);
            rms = Math.Sqrt(vv / l.Count);
            sigma = l.Count > x.Count ? Math.Sqrt(vv / (l.Count - x.Count)) : 0;
            D = new Matrix(Q);
            return x;
        }

        // 平面相似变换以源点重心 (cx, cy) 为中心：p' = c + d + kR(p - c)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FitSimilarity2D(double[] s, double[] d, int n, ref double cx, ref double cy, ref double dx, ref double dy, ref double rot, ref double k)
        {
            // Unknowns are the shift and a = k·cos(rot), b = k·sin(rot), which keeps the system
            // linear. Observations are target minus source centroid, so the fitted shift is the
            // target centroid minus the source centroid. Example: sources (0,0), (10,0) and
            // targets (0,0), (0,10) give c = (5,0), shift (−5, 5), rot 90° and k = 1.
            if (n < 2) return false;
            cx = cy = 0;
            for (int i = 0; i < n; i++) { cx += s[2 * i] / n; cy += s[2 * i + 1] / n; }
            Matrix<double> A = Matrix<double>.Build.Dense(2 * n, 4);
            Vector<double> l = Vector<double>.Build.Dense(2 * n);
            for (int i = 0; i < n; i++)
            {
                double u = s[2 * i] - cx, v = s[2 * i + 1] - cy;
                A[2 * i, 0] = 1; A[2 * i, 2] = u; A[2 * i, 3] = -v; l[2 * i] = d[2 * i] - cx;
                A[2 * i + 1, 1] = 1; A[2 * i + 1, 2] = v; A[2 * i + 1, 3] = u; l[2 * i + 1] = d[2 * i + 1] - cy;
            }
            double rms = 0, sigma = 0;
            Matrix D = null;
            Vector<double> p = LeastSquares(A, l, ref rms, ref sigma, ref D);
            dx = p[0]; dy = p[1];
            rot = Math.Atan2(p[3], p[2]);
            k = Math.Sqrt(p[2] * p[2] + p[3] * p[3]);
            return true;
        }

        // 重心化布尔莎模型：X' - X = T + εu + mu，u = X - c；返回 Tx, Ty, Tz, εx, εy, εz (弧度), m
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[] FitSeven(Point3D[] s, Point3D[] d, int n, ref Point3D c, ref Matrix D, ref double sigma)
        {
            // Three points give nine equations for seven unknowns. Unknowns are ordered Tx, Ty,
            // Tz, εx, εy, εz, m; each point adds three rows, with observations target minus source
            // and coordinates reduced to the source centroid.
            if (n < 3) return null;
            double cx = 0, cy = 0, cz = 0;
            for (int i = 0; i < n; i++) { cx += s[i].X / n; cy += s[i].Y / n; cz += s[i].Z / n; }
            c = new Point3D { X = cx, Y = cy, Z = cz };
            Matrix<double> A = Matrix<double>.Build.Dense(3 * n, 7);
            Vector<double> l = Vector<double>.Build.Dense(3 * n);
            for (int i = 0; i < n; i++)
            {
                double u = s[i].X - cx, v = s[i].Y - cy, w = s[i].Z - cz;
                int r = 3 * i;
                A[r, 0] = 1; A[r, 4] = -w; A[r, 5] = v; A[r, 6] = u; l[r] = d[i].X - s[i].X;
                A[r + 1, 1] = 1; A[r + 1, 3] = w; A[r + 1, 5] = -u; A[r + 1, 6] = v; l[r + 1] = d[i].Y - s[i].Y;
                A[r + 2, 2] = 1; A[r + 2, 3] = -v; A[r + 2, 4] = u; A[r + 2, 6] = w; l[r + 2] = d[i].Z - s[i].Z;
            }
            double rms = 0;
            return LeastSquares(A, l, ref rms, ref sigma, ref D).ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int HFixTermCount(HFixEnum Model)
        {
            // Term count decides both the minimum number of points in GetHFixPar and how many
            // polynomial terms HFixTerms keeps.
            switch (Model)
            {
                case HFixEnum.Constant: return 1;
                case HFixEnum.Pane:
                case HFixEnum.OneStep: return 3;
                case HFixEnum.Curve: return 6;
                default: return 0;
            }
        }

        // 高程异常多项式的各项：1, dx, dy, dx², dy², dx·dy
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[] HFixTerms(HFixEnum Model, ZHDHFixPar par, double x, double y)
        {
            // With dx = 2 and dy = 3 the full list is [1, 2, 3, 4, 9, 6]; a three-term model keeps
            // [1, 2, 3]. Resizing to 0 for None gives an empty array.
            double dx = x - par.OriginX, dy = y - par.OriginY;
            double[] t = { 1, dx, dy, dx * dx, dy * dy, dx * dy };
            Array.Resize(ref t, HFixTermCount(Model));
            return t;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar FitHFix(QUADATIACalusH[] pts, int nTerms, ref double rms, ref double sigma, ref Matrix D)
        {
            ZHDHFixPar par = new ZHDHFixPar();
            int n = pts.Length;
            double cx = 0, cy = 0;
            // The centroid of the control points becomes the polynomial origin, keeping the
            // squared terms small; HFixCalus later measures dx and dy from the same stored origin.
            for (int i = 0; i < n; i++) { cx += pts[i].X / n; cy += pts[i].Y / n; }
            par.OriginX = cx; par.OriginY = cy;
            // Maps the term count back to a model so HFixTerms builds rows of the right width.
            HFixEnum model = nTerms == 1 ? HFixEnum.Constant : nTerms == 3 ? HFixEnum.Pane : HFixEnum.Curve;
            Matrix<double> A = Matrix<double>.Build.Dense(n, nTerms);
            Vector<double> l = Vector<double>.Build.Dense(n);
            for (int i = 0; i < n; i++)
            {
                A.SetRow(i, HFixTerms(model, par, pts[i].X, pts[i].Y));
                // Observation is the height anomaly, ellipsoidal height Z minus normal height H.
                l[i] = pts[i].Z - pts[i].H;
            }
            // Coefficients beyond nTerms stay zero, so a plane fit stores zero Delta, Epsilon and
            // Zeta.
            double[] p = new double[6];
            Vector<double> x = LeastSquares(A, l, ref rms, ref sigma, ref D);
            for (int i = 0; i < nTerms; i++) p[i] = x[i];
            par.Alpha = p[0]; par.Beta = p[1]; par.Gamma = p[2]; par.Delta = p[3]; par.Epsilon = p[4]; par.Zeta = p[5];
            return par;
        }
        #endregion
    }
}
