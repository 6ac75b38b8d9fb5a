using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Algorithm;

namespace QUADATIA.CoordLib
{
    public class Coord
    {


        #region 变量
        /// <summary>
        /// Entry i is the label for member i of ConvertEnum, so both hold six items in the same
        /// order. Adding, removing or reordering a member without the same change here shifts every
        /// later label. The label spellings differ from the member names, so a label cannot be
        /// parsed back with Enum.Parse.
        /// </summary>
        public string[] ConvertEnumString = new string[] {    "None",
                                                             "Bursa",
                                                             "Molodenski",
                                                             "Onetouch",
                                                             "Polynomial fitting",
                                                              "MolodenskiBadekas"};

        /// <summary>
        /// Seven labels, indexed by PaneEnum member value in declaration order. Keep both lists in
        /// step.
        /// </summary>
        public string[] PaneEnumString = new string[]{ "None",
                                                       "Four parameters",
                                                       "TGO",
                                                       "Grid",
                                                       "FreeSurvey",
                                                       "GeoidPolynomialFitting",
                                                       "LGO 1-step" };
        
        /// <summary>
        /// Five labels matching the five HighEnum members by position.
        /// </summary>
        public string[] HighEnumString = new string[]{ "None",
                                                       "HFix",
                                                       "TGO",
                                                       "Grid",
                                                       "FreeSurvey" };

        /// <summary>
        /// Five labels matching HFixEnum by position, so "Plane" pairs with Pane and
        /// "CurvedSurface" with Curve.
        /// </summary>
        public string[] HFixEnumString = new string[]{"None",
                                                      "Constant",
                                                      "Plane",
                                                      "CurvedSurface",
                                                      "One-step"};

        /// <summary>
        /// This array is static, unlike the other label arrays, which are instance fields created
        /// again for each Coord object. Its fifteen entries pair by position with the fifteen
        /// ProjectionEnum members.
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
            /// None is the implicit value 0, so an unassigned ConvertEnum field or
            /// default(ConvertEnum) reads as None.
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
            /// Members take implicit values 0 to 14 in declaration order, so
            /// default(ProjectionEnum) is Guas3, not a "none" choice. Any integer cast to or from
            /// this enum depends on that order.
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
            /// None is 0 here as well, so a zero-initialised field selects no fitting model.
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
            /// None is 0, and the member order must match PaneEnumString.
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
            /// None is 0, and the member order must match HighEnumString.
            /// </summary>
            None,
            HFix,
            TGO,
            Grid,
            FreeSurvey
        }

        /// <summary>
        /// This field is static and writable, so one value is shared by every caller in the
        /// process. A change made through any caller is seen by all the others.
        /// </summary>
        public static ExpandMethod expandmethod = ExpandMethod.unknow;

        /// <summary>
        /// The fields from here to IsMsgBoxShowed are static too, so they act as process-wide
        /// settings, not per-instance state.
        /// </summary>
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
        /// The runtime resolves Clib.dll on the first call, not when the class loads. If the DLL or
        /// the export is not found, that call throws DllNotFoundException or
        /// EntryPointNotFoundException. Every argument is an int or a double, so values pass as
        /// they are and CharSet has no effect. Cdecl must match the native declaration, or the
        /// stack is left unbalanced after the call.
        /// </summary>
        [DllImport(@"Clib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern double HFixCalus_Tool(int Model, double par_A, double par_B, double par_C, double par_D, double par_E, double par_F, int isencrypt, double EncryptionPWD, double x, double y);
        #endregion


        #region 坐标转换系列

        /// <summary>
        /// NoInlining, set on every method in this class, makes the JIT keep each method as its own
        /// call and stack frame. The outputs are ref, not out, so callers must assign x, y and h
        /// first. Any output the method does not write keeps the caller's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h)
        { }
        /// <summary>
        /// Same inputs as the overload above, with B54, L54 and H54 as extra ref outputs that the
        /// caller must also initialise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h, ref double B54, ref double L54, ref double H54)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FromGRS67toGaussstoEOVplane(double B, double L, ref double x, ref double y)
        { }

        /// <summary>
        /// By its signature this runs in the opposite direction to FromGRS67toGaussstoEOVplane:
        /// plane x and y go in, B and L come out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FromGRS67toGaussstoEOVplane_false(double x, double y, ref double B, ref double L)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAppPath()
        { return null; }

        /// <summary>
        /// XY反算到BLH
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xyhtoBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y, double h, ref double B, ref double L, ref double H)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xyh2LocalXYZBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y, double h, ref double B, ref double L, ref double H, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XYZ2LocalXYZBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double X84, double Y84, double Z84, ref double X, ref double Y, ref double Z, ref double B, ref double L, ref double H)
        { }


        /// <summary>
        /// Third overload, whose extra ref output is Hellip. Overloads are chosen only by argument
        /// count, so passing one extra ref double selects this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h, ref double Hellip)
        { }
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
        { return null; }
        /// <summary>
        /// 字符串转定长左端补空格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string myPadLeft(string strTemp, int len)
        { return null; }

        /// <summary>
        /// 字符串转定长右端补空格
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string myPadRight(string strTemp, int len)
        { return null; }
        #endregion

        #region 角度制处理系列
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double MyDoubleParser(string str)
        { return 0; }

        /// <summary>
        /// 角度制转换为弧度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DMSParser(int DMStype, string strDMS)
        { return 0; }

        /// <summary>
        /// 弧度转换为角度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Radian2DMS(int DMStype, double Radian, bool IsbuildExtention, bool IsLat)
        { return null; }

        /// <summary>
        /// 角度制 转换 弧度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetRadian(int nMode, string str, bool bLat)
        { return 0; }

        /// <summary>
        /// 弧度制 转换 角度制
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RadianStrOut(int nMode, double hu, bool bLat)
        { return null; }
        #endregion 角度制处理系列


        #region HFixCalus系列函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParOrdered(object points, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParSinglePoint(object points, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ZHDHFixPar GetHFixParPolyCurve(QUADATIACalusH[] iXYHh, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParConstant(object points, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ZHDHFixPar GetHFixParPlane(object points, ref double rms, ref double sigma, ref Matrix D)
        { return default(ZHDHFixPar); }

        /// <summary>
        /// This GetHFixPar overload also returns D, rms and sigma. The overload below takes nUsed
        /// instead and fills only par.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetHFixPar(QUADATIACalusH[] pXYZArray, HFixEnum Model, ref ZHDHFixPar par, ref Matrix D, ref double rms, ref double sigma)
        { return true; }

        /// <summary>
        /// 根据平面坐标计算起伏差
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double HFixCalus(HFixEnum Model, ZHDHFixPar par, double x, double y, Matrix D, ref double sigma)
        { return 0; }

        /// <summary>
        /// nUsed is a count passed separately from pXYZArray.Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetHFixPar(QUADATIACalusH[] pXYZArray, int nUsed, HFixEnum Model, ref ZHDHFixPar par)
        { return true; }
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
        { return true; }

        /// <summary>
        /// 根据已知点平面坐标及其大地坐标求LGO一步法平面计算参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetLGOOneStepPar(ZHDLGOCalusOneStep[] pKoreaEightArray, int nNum, double Lat0, double Lon0, ref QUADATIAKoreaEightPar kPar)
        { return true; }

        /// <summary>
        /// 根据已知点平面坐标及其大地坐标求LGO一步法平面计算参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetLGOOneStepSevenPar(ZHDLGOCalusOneStepSeven[] pOneStepSevenArray, ref ZHDLGOOneStepSeven OSSevenPar)
        { return true; }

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
        { return true; }

        /// <summary>
        /// 求七参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSevenPar(QUADATIACalusSeven[] pSevenArray, ConvertEnum nConvert, ProjectionEnum nModel, QUADATIAProjPars par, double sa, double sf, double da, double df, ref QUADATIASevenPar sevenPar)
        { return true; }


        /// <summary>
        /// It takes the source and target ellipsoids as separate a and f pairs, so the order
        /// sourceA, sourceF, targetA, targetF must not be swapped at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenParCore(object points, int count, ProjectionEnum model, double sourceA, double sourceF, double targetA, double targetF, QUADATIAProjPars par, ref QUADATIASevenPar sevenPar)
        { return true; }

        /// <summary>
        /// 求七参数:标准BURSA
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetSevenPar_Bursa(int nNum, Point3D[] pXYZSArray, Point3D[] pXYZDArray, ref QUADATIASevenPar fPar)
        { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenPar_Modensky(int count, object sourcePoints, object targetPoints, ref QUADATIASevenPar sevenPar)
        { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetSevenPar_MolodenskiBadekas(int count, object sourcePoints, object targetPoints, ref QUADATIASevenPar sevenPar)
        { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ConvertToPoints(object points, int count, object sourcePoints, object targetPoints)
        { return true; }

        /// <summary>
        /// angle is passed by ref, so the caller's variable can be changed as well as the count
        /// returned.
        /// </summary>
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

        /// <summary>
        /// H is ref here, so it is both read and possibly updated. xtoB instead takes dh as input
        /// and returns dH through a separate ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Btox(ProjectionEnum nModel, double ea, double ef, QUADATIAProjPars par, double dB, double dL, ref double H, ref double dx, ref double dy, bool bNorth, bool bEast)
        { }

        /// <summary>
        /// Same projection selector and parameter object as Btox. bNorth and bEast are passed as in
        /// the forward call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtoB(ProjectionEnum nModel, double ea, double ef, QUADATIAProjPars par, double dx, double dy, double dh, ref double dB, ref double dL, ref double dH, bool bNorth, bool bEast)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_BL2xy000(double a, double f, double B, double L, double L0, ref double m_x, ref double m_y)
        { }

        /// <summary>
        /// 高斯投影正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_Btox(double a, double f, double H0, double B0, double B, double L, ref double H, double L0, ref double m_x, ref double m_y)
        { }

        /// <summary>
        /// Mercator正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mercator_Btox(double a, double f, double h, double Bc, double B, double L, double B0, double L0, ref double m_x, ref double m_y)
        { }


        /// <summary>
        /// UTM正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_Btox(double a, double f, double h, double Bc, double B, double L, double L0, ref double m_x, ref double m_y)
        { }

        /// <summary>
        /// UTM南半球正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_South_Btox(double a, double f, double h, double Bc, double B, double L, double L0, ref double m_x, ref double m_y)
        { }


        /// <summary>
        /// This form uses one latitude B0 together with the scale factor k0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC1SP_Btox(double a, double f, double B0, double L0, double k0, double B, double L, ref double x, ref double y)
        { }

        /// <summary>
        /// This form takes two latitudes, B1 and B2, in place of a scale factor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC2SP_Btox(double a, double f, double B0, double L0, double B1, double B2, double B, double L, ref double x, ref double y)
        { }



        /// <summary>
        /// Web_Mecator
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Web_Mecator_Btox(double B0, double L0, double FN, double FE, double R, double B, double L, ref double x, ref double y)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Stereo_Oblique_Btox(double a, double f, double B0, double L0, double k0, double B, double L, ref double m_x, ref double m_y)
        { }

        /// <summary>
        /// 高斯投影反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Gauss_xtoB(double a, double f, double H0, double Bc, double x, double y, double h, double L0, ref double m_B, ref double m_L, ref double m_H)
        { }


        /// <summary>
        /// Mercator反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mercator_xtoB(double a, double f, double h, double Bc, double x, double y, double B0, double L0, ref double m_B, ref double m_L)
        { }


        /// <summary>
        /// UTM反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_xtoB(double a, double f, double h, double Bc, double x, double y, double L0, ref double m_B, ref double m_L)
        { }


        /// <summary>
        /// UTM南半球反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UTM_South_xtoB(double a, double f, double h, double Bc, double x, double y, double L0, ref double m_B, ref double m_L)
        { }


        /// <summary>
        /// The parameters match Lambert_CC1SP_Btox, with x and y as input and m_B and m_L as
        /// output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC1SP_xtoB(double a, double f, double B0, double L0, double k0, double x, double y, ref double m_B, ref double m_L)
        { }

        /// <summary>
        /// The parameters match Lambert_CC2SP_Btox, with x and y as input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Lambert_CC2SP_xtoB(double a, double f, double B0, double L0, double B1, double B2, double x, double y, ref double m_B, ref double m_L)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Stereo_Oblique_xtoB(double a, double f, double B0, double L0, double k0, double m_x, double m_y, ref double m_B, ref double m_L)
        { }
        #endregion

        #region 斜轴投影
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ObliqueSign(double value)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm1(double value)
        { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm2(double value1, double value2)
        { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double ObliqueTerm3(double value)
        { return 0; }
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

        /// <summary>
        /// It takes the scale factor Kc together with two latitudes, B1 and B2. The other oblique
        /// Mercator methods below use the same list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_Oblique_Btox(double a, double f, double B0, double L0, double Kc, double B1, double B2, double B, double L, ref double x, ref double y)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_Oblique_xtoB(double a, double f, double B0, double L0, double Kc, double B1, double B2, double x, double y, ref double B, ref double L)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_HotineOblique_Btox(double a, double f, double B0, double L0, double Kc, double B1, double B2, double B, double L, ref double x, ref double y)
        { }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Mecator_HotineOblique_xtoB(double a, double f, double B0, double L0, double Kc, double B1, double B2, double x, double y, ref double B, ref double L)
        { }


        /// <summary>
        /// Web_Mecator
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Web_Mecator_xtoB(double B0, double L0, double FN, double FE, double R, double x, double y, ref double B, ref double L)
        { }


        /// <summary>
        /// dy is edited in place, so the caller's variable changes. DeleteReelNumber takes the same
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public static void AddReelNumber(ProjectionEnum nModel, QUADATIAProjPars par, ref double dy)
        { }

        /// <summary>
        /// It also edits dy in place, so do not call it on a value that still needs its current
        /// form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteReelNumber(ProjectionEnum nModel, QUADATIAProjPars par, ref double dy)
        { }
        #endregion
        #region 大地坐标与空间直角坐标
        /// <summary>
        /// BL-XYZ
        /// 大地坐标正算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BtoX(double a, double f, double B, double L, double H, ref double m_X, ref double m_Y, ref double m_Z)
        { }

        /// <summary>
        /// XYZ-BL
        /// 大地坐标反算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoB(double A, double f, double X, double Y, double Z, ref double B, ref double L, ref double H)
        { }

        /// <summary>
        /// The arguments are in (Y, X) order, the same as Math.Atan2. Swapping them gives a
        /// different angle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn0to360(double Y, double X)
        { return 0; }

        /// <summary>
        /// Same (Y, X) argument order as Atn0to360.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn180to180(double Y, double X)
        { return 0; }

        /// <summary>
        /// Same (Y, X) argument order as Atn0to360.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Atn90to90(double Y, double X)
        { return 0; }
        #endregion

        #region 空间直角坐标系三维坐标系转换
        /// <summary>
        /// Every transform in this region changes X, Y and Z in place. Keep a copy if the input
        /// coordinates are still needed after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX(ConvertEnum nModel, QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple__(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_MolodenskiBadekas(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple111(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        /// <summary>
        /// 正求解
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void X2XBursa(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }
        /// <summary>
        /// 反求解
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void X2XBursa_Inverse(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple_False(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_Simple_False__(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }


        /// <summary>
        /// Same in-place rule. The input must already be in the frame this direction expects,
        /// because no copy of the original is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_MolodenskiBadekas_Reverse(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void XtoX_Bursa_False(QUADATIASevenPar sPar, ref double X, ref double Y, ref double Z)
        { }
        #endregion 空间直角坐标系三维坐标系转换

        #region 平面坐标系转换
        /// <summary>
        /// Plane transforms also change x and y in place, so the caller's input values are
        /// replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox(QUADATIAFourPar fPar, ref double x, ref double y)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_LGOOneStep(QUADATIAKoreaEightPar kPar, ref double x, ref double y)
        { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_LGOOneStep_false(QUADATIAKoreaEightPar kPar, ref double x, ref double y)
        { }

        /// <summary>
        /// By its signature this is the partner of xtox: it takes the same QUADATIAFourPar and edits
        /// x and y in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void xtox_false(QUADATIAFourPar fPar, ref double x, ref double y)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TGO_xtox(ZHDTGOFourPar tfPar, ref double x, ref double y)
        { }

        /// <summary>
        /// The parameters match TGO_xtox and edit x and y in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TGO_xtox_false(ZHDTGOFourPar tfPar, ref double x, ref double y)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Free_xtox(QUADATIAFreeFourPar fPar, ref double x, ref double y)
        { }


        /// <summary>
        /// The parameters match Free_xtox and edit x and y in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Free_xtox_false(QUADATIAFreeFourPar fpar, ref double x, ref double y)
        { }
        #endregion

        #region 高程异常转换类型
        /// <summary>
        /// 按照参数计算总高程异常
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double HFixCalus(HFixEnum Model, ZHDHFixPar par, double x, double y)
        { return 0; }

        /// <summary>
        /// TGO-HFix计算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TGOHFixCalus(TgoHeightFixParams par, double x, double y)
        { return 0; }

        /// <summary>
        /// Free-HFix计算
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double FreeHFixCalus(QUADATIAFreeHFixPar par, double dB, double dL)
        { return 0; }
        #endregion
    }
}
