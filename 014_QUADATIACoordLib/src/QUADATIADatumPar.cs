/*
 * Holds one complete set of datum and transformation parameters: the source and local ellipsoids,
 * projection settings, the seven-, four- and other parameter groups, polynomial fit and regression
 * data, and the names of the XY, XYZ and height grid files with their enable flags. DataTextOut
 * either writes these to a text stream one value per line, or reads them back in the same order
 * and then binds them to live objects. On reading, ellipsoid descriptors are resolved to an axis
 * and flattening through DBVisitor, the projection and transformation groups are initialized, and
 * grid and height-fix objects are looked up by file name, with the DBVisitor null grids as
 * fallbacks. The equality operators compare field by field, and null equals only null.
 */
using System;




using System.IO;

using QUADATIA.Wuhan;

using System.Windows.Forms;



namespace QUADATIA.CoordLib

{
    public class QUADATIADatumPar

    {

        /// <summary>
        /// Version number; it is the first line written and read by DataTextOut and is not compared
        /// by the equality operators.
        /// </summary>
        public int nVersion;

        /// <summary>
        /// Chooses a branch in DataTextOut, but both branches write, and read, the same sequence of
        /// lines; this flag does not shift any value of this class.
        /// </summary>
        public int IsEncrypted;//是否被加密过

        public double EncryptionPWD;//加密密码

        public ExpandMethodPars expandmethod;

        /// <summary>
        /// The expiry fields are neither stored by DataTextOut nor compared by the equality
        /// operators.
        /// </summary>
        public int expirDateYear;//启用有效期-年份

        public int expirDateMonth;//启用有效期-月份

        public int expirDateDay;//启用有效期-日期

        //用户级别



        public int UserType;

        //是否启用机器绑定功能

        public bool IsLimitDevice;//是否限制本地计算机

        /// <summary>
        /// Written and read back as a whole line. A null string is written as an empty line and
        /// comes back as an empty string; the other string fields behave the same way.
        /// </summary>
        public string LimitedDeviceID;//本地计算机ID



        /// <summary>
        /// Only its SOURCENAME and OBJECTNAME are written. On reading, the object is looked up by
        /// SOURCENAME through DBVisitor, replaced by the XYGRIDNULL grid when that lookup gives
        /// null, and its BINGRIDFILENAME is then set to XYGridFile2.
        /// </summary>
        public ZHDBINHead pXYGrid2;

        public string XYGridFile2;

        public int IsEnable2ndXYGrid;





        //绑定高程计算参数文件等

        public string BGridFile;

        /// <summary>
        /// The IsEnable flags are ints that DataTextOut writes and reads as numbers without
        /// interpreting them.
        /// </summary>
        public int IsEnableBGrid;

        public string LGridFile;

        public int IsEnableLGrid;



        /// <summary>
        /// Not stored itself. After reading, it is looked up from XYZGridFile2 with the BINGRIDNULL
        /// grid as fallback, and XYZGridFile2 is then reset to its SOURCENAME.
        /// </summary>
        public ZHDBINHead pXYZGrid2;

        public string XYZGridFile2;

        public int IsEnable2ndXYZGrid;



        public int helmertformula;

        public int e2formula;

        /// <summary>
        /// processingmode is neither written nor compared.
        /// </summary>
        public int processingmode;



        /// <summary>
        /// Backing fields for the int properties below. SouceEllips and LocalEllips are not read
        /// from the file, yet the reader copies them into SevenParams.
        /// </summary>
        private int m_SouceEllips;

        private int m_LocalEllips;

        private int m_ProjModel;



        public QUADATIAProjPars ProjParams;//高斯投影参数

        private int m_ConvertModel;

        public QUADATIASevenPar SevenParams;//七参数

        private int m_PaneModel;

        public QUADATIAFourPar FourParams;//四参数

        /// <summary>
        /// FourParams and KoreaEightParams are not part of the text format; the equality operators
        /// compare FourParams but not KoreaEightParams.
        /// </summary>
        public QUADATIAKoreaEightPar KoreaEightParams;//韩国8参数



        /// <summary>
        /// PolyFit and PolyRegression are struct fields, so calls such as PolyFit.Encrypt inside
        /// DataTextOut change these fields in place.
        /// </summary>
        public ParaPolyFit PolyFit;



        public ParaPolyRegression PolyRegression;



        /// <summary>
        /// TgoFourParams gets UpdateUVW(this) after reading; FreeFourParams is compared by the
        /// equality operators but not stored.
        /// </summary>
        public ZHDTGOFourPar TgoFourParams;//TGO四参数

        public QUADATIAFreeFourPar FreeFourParams;



        public ZHDBINHead pXYGrid;



        private string m_XYGridFile;

        private int m_HeightModel;

        private int m_HFixModel;

        private int m_GridCorrectModel;

        private int m_HFixGridRefType;

        /// <summary>
        /// The three height grids are rebuilt after reading: pHFixGrid from HGridFile, pBFixGrid
        /// from BGridFile and pLFixGrid from LGridFile, with B and L falling back to the
        /// OHAGRIDNULL grid.
        /// </summary>
        public ZHDBINHead pHFixGrid;

        public ZHDBINHead pBFixGrid;

        public ZHDBINHead pLFixGrid;

        private string m_HGridFile;

        /// <summary>
        /// HFixParams, TgoHFixParams and FreeHFixParams receive the XYCP26 objects looked up from
        /// HGridFile at the end of reading.
        /// </summary>
        public ZHDHFixPar HFixParams;

        public TgoHeightFixParams TgoHFixParams;

        public QUADATIAFreeHFixPar FreeHFixParams;

        /// <summary>
        /// SourceEllipsoid and LocalEllipsoid hold either a plain name or a ';'-separated
        /// descriptor. For a descriptor, the reader looks up SEAxis/SEOblate or LEAxis/LEOblate
        /// from it and replaces the values read from the file.
        /// </summary>
        public string SourceEllipsoid;

        public double SEAxis;

        public double SEOblate;

        public string LocalEllipsoid;

        public double LEAxis;

        public double LEOblate;



        //绑定的地方投影面高程格网

        public string GR3DF97AFile;

        public int IsEnableGr3DGrid;

        public NTF_RGF93 GR3DContent;



        public QUADATIADatumPar()

        {

            // UserType starts at 0. Reading returns 0 for any loaded value of 0 or below except
            // -1, so only positive types (which read the full parameter block) and -1 go on to
            // binding.
            UserType = 0;

        }



        public int SouceEllips

        {

            get { return m_SouceEllips; }

            set { m_SouceEllips = value; }

        }



        public int LocalEllips

        {

            get { return m_LocalEllips; }

            set { m_LocalEllips = value; }

        }



        /// <summary>
        /// 投影面
        /// </summary>
        public int ProjModel

        {

            get { return m_ProjModel; }

            set { m_ProjModel = value; }

        }



        public int ConvertModel//转换模型

        {

            get { return m_ConvertModel; }

            set { m_ConvertModel = value; }

        }

        //投影模式



        public int PaneModel

        {

            get { return m_PaneModel; }

            set { m_PaneModel = value; }

        }



        /// <summary>
        /// After reading, this is overwritten with pXYGrid2.BINFILENAME, so the name read from the
        /// file is not kept.
        /// </summary>
        public string XYGridFile //控制点XY格网文件

        {

            get { return m_XYGridFile; }

            set { m_XYGridFile = value; }

        }





        /// <summary>
        /// 高程异常模型
        /// </summary>
        public int HeightModel

        {

            get { return m_HeightModel; }

            set { m_HeightModel = value; }

        }

        public int HFixModel//垂直大地高模型

        {

            get { return m_HFixModel; }

            set { m_HFixModel = value; }

        }

        public int GridCorrectModel//分布改正格网模型

        {

            get { return m_GridCorrectModel; }

            set { m_GridCorrectModel = value; }

        }



        /// <summary>
        /// 参考面基准类型
        /// </summary>
        public int HFixGridRefType

        {

            set { m_HFixGridRefType = value; }

            get { return m_HFixGridRefType; }

        }



        public string HGridFile//参考面网格文件

        {

            set { m_HGridFile = value; }

            get { return m_HGridFile; }

        }



        /// <summary>
        /// Builds a display string from the file-name part of each ellipsoid string
        /// (Path.GetFileName drops any directory prefix) and the projection text for language type
        /// 0. The '7参数模型' label is fixed text and does not follow ConvertModel.
        /// </summary>
        public string GetProjectionInfo()//获取投影信息

        {

            return "投影信息：\n" + System.IO.Path.GetFileName(SourceEllipsoid)

                       + "---->\n"

                       + System.IO.Path.GetFileName(LocalEllipsoid) + "\n椭球" +



                       "\nConvertModelType   7参数模型:\n" + ProjParams.GetInfoByLanguageType(0);



        }



        /// <summary>
        /// With bStore true, writes the whole parameter set to sw and returns 1. Otherwise, reads
        /// from sr in the same order, binds the parameters and returns 1, or returns 0 when
        /// UserType rejects the file or an ellipsoid cannot be resolved. Values are matched by
        /// position only, so any change to the write order must be repeated in both read branches.
        /// </summary>
        public int DataTextOut(StreamWriter sw, StreamReader sr, bool bStore)//参数输入输出模块

        {

            if (bStore) //参数文本输出模块

            {

                // Version and encryption flag come first so that the reader can take them before
                // anything else.
                sw.WriteLine(this.nVersion);

                sw.WriteLine(this.IsEncrypted);

                // Both branches below write the same lines in the same order.
                if (this.IsEncrypted > 0)

                {

                    sw.WriteLine(this.EncryptionPWD);

                    sw.WriteLine(this.UserType);

                    // A bool is written as True or False, which bool.Parse accepts on reading.
                    sw.WriteLine(this.IsLimitDevice);

                    sw.WriteLine(this.LimitedDeviceID);

                    sw.WriteLine(this.SourceEllipsoid);

                    // Doubles are written in the current culture's number format and read back
                    // with double.Parse in the current culture, so the file must be read under a
                    // culture with the same decimal separator.
                    sw.WriteLine(this.SEAxis);

                    sw.WriteLine(this.SEOblate);

                    sw.WriteLine(this.LocalEllipsoid);

                    sw.WriteLine(this.LEAxis);

                    sw.WriteLine(this.LEOblate);

                    sw.WriteLine(this.PaneModel);

                    sw.WriteLine(this.XYGridFile);

                    sw.WriteLine(this.XYGridFile2);

                    sw.WriteLine(this.IsEnable2ndXYGrid);

                    sw.WriteLine(this.ProjModel);

                    sw.WriteLine(this.ConvertModel);

                    sw.WriteLine(this.HFixModel);

                    sw.WriteLine(this.HeightModel);

                    sw.WriteLine(this.HGridFile);

                    sw.WriteLine(this.GR3DF97AFile);

                    sw.WriteLine(this.IsEnableGr3DGrid);

                    sw.WriteLine(this.BGridFile);

                    sw.WriteLine(this.IsEnableBGrid);

                    sw.WriteLine(this.LGridFile);

                    sw.WriteLine(this.IsEnableLGrid);

                    // Only the grid's two names are written; the reader resolves the object again
                    // from the first name and skips the second.
                    sw.WriteLine(this.pXYGrid2.SOURCENAME);

                    sw.WriteLine(this.pXYGrid2.OBJECTNAME);

                    sw.WriteLine(this.XYZGridFile2);

                    sw.WriteLine(this.IsEnable2ndXYZGrid);

                    sw.WriteLine(this.GridCorrectModel);

                    sw.WriteLine(this.helmertformula);

                    sw.WriteLine(this.e2formula);



                    // The expansion settings and the seven-parameter RowDelta values follow in a
                    // fixed order that both read branches repeat exactly.
                    sw.WriteLine(this.expandmethod.rowdelta);

                    sw.WriteLine(this.SevenParams.RowDeltaSpec);

                    sw.WriteLine(this.SevenParams.RowDeltaConst);

                    sw.WriteLine(this.SevenParams.RowDeltaCorss);

                    sw.WriteLine(this.SevenParams.RowDeltaExpand);

                    sw.WriteLine(this.SevenParams.RowDeltaExpand2);

                    sw.WriteLine(this.SevenParams.RowDeltaLeaveRow);

                    sw.WriteLine(this.SevenParams.RowDeltaArea);

                    sw.WriteLine(this.SevenParams.RowDeltaGrid);

                    sw.WriteLine(this.SevenParams.RowDeltaStationCalc);

                    sw.WriteLine(this.SevenParams.RowDeltaBalance);

                    sw.WriteLine(this.expandmethod.modelstable);

                    sw.WriteLine(this.expandmethod.modelarea);

                    sw.WriteLine(this.expandmethod.glidearea);

                    sw.WriteLine(this.expandmethod.glidepoint);

                    sw.WriteLine(this.expandmethod.glidestation);

                    sw.WriteLine(this.expandmethod.glidechucks);

                    sw.WriteLine(this.expandmethod.glidesite);

                    sw.WriteLine(this.expandmethod.glidegrid);

                    sw.WriteLine(this.expandmethod.glidedeltaxy);

                    // 参数输出

                    sw.WriteLine(this.ProjParams.MeridianType);

                    sw.WriteLine(this.ProjParams.CleargenModel);

                    sw.WriteLine(this.ProjParams.realaverageradiusofcurvature);

                    sw.WriteLine(this.ProjParams.ScaleEliminationFlag);

                    sw.WriteLine(this.ProjParams.StandardAverageRadiusOfCurvature);

                    sw.WriteLine(this.ProjParams.MeridianArcLength);

                    sw.WriteLine(this.ProjParams.LongitudeDifference);

                    sw.WriteLine(this.ProjParams.StandardFactor);

                    sw.WriteLine(this.ProjParams.ZoneNumber);

                    sw.WriteLine(this.ProjParams.ShiftDistance);

                    sw.WriteLine(this.ProjParams.FirstParallel);

                    sw.WriteLine(this.ProjParams.SecondParallel);



                    // This inline PolyFit block has the same layout as ParaPolyFit.DataTextOut:
                    // flag, password, north P_res and P_n, east P_res and P_n.
                    sw.WriteLine(this.PolyFit.IsEncrypted);

                    if (this.PolyFit.IsEncrypted > 0)

                    {

                        Random rd1 = new Random();

                        double pwd1 = 1.0 * rd1.Next();

                        // Encrypt shifts the north values of this.PolyFit in place, so after
                        // saving, the object keeps the shifted values with flag 1. If the flag was
                        // already 1, Encrypt changes nothing and the old password is written.
                        PolyFit.Encrypt(pwd1);

                        sw.WriteLine(this.PolyFit.EncryptionPWD);

                        sw.WriteLine(this.PolyFit.NorthFit.P_res);

                        sw.WriteLine(this.PolyFit.NorthFit.P_n);

                    }

                    else

                    {

                        sw.WriteLine(this.PolyFit.EncryptionPWD);

                        sw.WriteLine(this.PolyFit.NorthFit.P_res);

                        sw.WriteLine(this.PolyFit.NorthFit.P_n);

                    }

                    sw.WriteLine(this.PolyFit.EastFit.P_res);

                    sw.WriteLine(this.PolyFit.EastFit.P_n);



                    // This PolyRegression block follows the five-line layout of
                    // ParaPolyRegression.DataTextOut.
                    sw.WriteLine(this.PolyRegression.IsEncrypted);

                    if (this.PolyRegression.IsEncrypted > 0)//加密过

                    {

                        Random rd = new Random();

                        double pwd = (double)rd.Next();//Next方法会产生一个0 到int.MaxValue间的随机数。

                        // Also in place: the three orders stay shifted in memory after the write.
                        this.PolyRegression.Encrypt(pwd);

                        sw.WriteLine(this.PolyRegression.EncryptionPWD);//将密码输出，下次访问时判断加密结果时需要用到

                    }

                    else

                    {

                        sw.WriteLine(this.PolyRegression.EncryptionPWD);

                    }

                    sw.WriteLine(this.PolyRegression.EastRegression.nPolyOrder);

                    sw.WriteLine(this.PolyRegression.NorthRegression.nPolyOrder);

                    sw.WriteLine(this.PolyRegression.UpRegression.nPolyOrder);

                }

                else

                {

                    sw.WriteLine(this.EncryptionPWD);

                    sw.WriteLine(this.UserType);

                    sw.WriteLine(this.IsLimitDevice);

                    sw.WriteLine(this.LimitedDeviceID);

                    sw.WriteLine(this.SourceEllipsoid);

                    sw.WriteLine(this.SEAxis);

                    sw.WriteLine(this.SEOblate);

                    sw.WriteLine(this.LocalEllipsoid);

                    sw.WriteLine(this.LEAxis);

                    sw.WriteLine(this.LEOblate);

                    sw.WriteLine(this.PaneModel);

                    sw.WriteLine(this.XYGridFile);

                    sw.WriteLine(this.XYGridFile2);

                    sw.WriteLine(this.IsEnable2ndXYGrid);

                    sw.WriteLine(this.ProjModel);

                    sw.WriteLine(this.ConvertModel);

                    sw.WriteLine(this.HFixModel);

                    sw.WriteLine(this.HeightModel);

                    sw.WriteLine(this.HGridFile);

                    sw.WriteLine(this.GR3DF97AFile);

                    sw.WriteLine(this.IsEnableGr3DGrid);

                    sw.WriteLine(this.BGridFile);

                    sw.WriteLine(this.IsEnableBGrid);

                    sw.WriteLine(this.LGridFile);

                    sw.WriteLine(this.IsEnableLGrid);

                    sw.WriteLine(this.pXYGrid2.SOURCENAME);

                    sw.WriteLine(this.pXYGrid2.OBJECTNAME);

                    sw.WriteLine(this.XYZGridFile2);

                    sw.WriteLine(this.IsEnable2ndXYZGrid);

                    sw.WriteLine(this.GridCorrectModel);

                    sw.WriteLine(this.helmertformula);

                    sw.WriteLine(this.e2formula);



                    sw.WriteLine(this.expandmethod.rowdelta);

                    sw.WriteLine(this.SevenParams.RowDeltaSpec);

                    sw.WriteLine(this.SevenParams.RowDeltaConst);

                    sw.WriteLine(this.SevenParams.RowDeltaCorss);

                    sw.WriteLine(this.SevenParams.RowDeltaExpand);

                    sw.WriteLine(this.SevenParams.RowDeltaExpand2);

                    sw.WriteLine(this.SevenParams.RowDeltaLeaveRow);

                    sw.WriteLine(this.SevenParams.RowDeltaArea);

                    sw.WriteLine(this.SevenParams.RowDeltaGrid);

                    sw.WriteLine(this.SevenParams.RowDeltaStationCalc);

                    sw.WriteLine(this.SevenParams.RowDeltaBalance);

                    sw.WriteLine(this.expandmethod.modelstable);

                    sw.WriteLine(this.expandmethod.modelarea);

                    sw.WriteLine(this.expandmethod.glidearea);

                    sw.WriteLine(this.expandmethod.glidepoint);

                    sw.WriteLine(this.expandmethod.glidestation);

                    sw.WriteLine(this.expandmethod.glidechucks);

                    sw.WriteLine(this.expandmethod.glidesite);

                    sw.WriteLine(this.expandmethod.glidegrid);

                    sw.WriteLine(this.expandmethod.glidedeltaxy);

                    // 参数输出

                    sw.WriteLine(this.ProjParams.MeridianType);

                    sw.WriteLine(this.ProjParams.CleargenModel);

                    sw.WriteLine(this.ProjParams.realaverageradiusofcurvature);

                    sw.WriteLine(this.ProjParams.ScaleEliminationFlag);

                    sw.WriteLine(this.ProjParams.StandardAverageRadiusOfCurvature);

                    sw.WriteLine(this.ProjParams.MeridianArcLength);

                    sw.WriteLine(this.ProjParams.LongitudeDifference);

                    sw.WriteLine(this.ProjParams.StandardFactor);

                    sw.WriteLine(this.ProjParams.ZoneNumber);

                    sw.WriteLine(this.ProjParams.ShiftDistance);

                    sw.WriteLine(this.ProjParams.FirstParallel);

                    sw.WriteLine(this.ProjParams.SecondParallel);



                    // Same inline PolyFit and PolyRegression blocks as in the other branch, with
                    // the same in-place encryption.
                    sw.WriteLine(this.PolyFit.IsEncrypted);

                    if (this.PolyFit.IsEncrypted > 0)//加密过

                    {

                        Random rd1 = new Random();

                        double pwd1 = 1.0 * rd1.Next();

                        PolyFit.Encrypt(pwd1);

                        sw.WriteLine(this.PolyFit.EncryptionPWD);

                        sw.WriteLine(this.PolyFit.NorthFit.P_res);

                        sw.WriteLine(this.PolyFit.NorthFit.P_n);

                    }

                    else

                    {

                        sw.WriteLine(this.PolyFit.EncryptionPWD);

                        sw.WriteLine(this.PolyFit.NorthFit.P_res);

                        sw.WriteLine(this.PolyFit.NorthFit.P_n);

                    }

                    sw.WriteLine(this.PolyFit.EastFit.P_res);

                    sw.WriteLine(this.PolyFit.EastFit.P_n);



                    sw.WriteLine(this.PolyRegression.IsEncrypted);

                    if (this.PolyRegression.IsEncrypted > 0)

                    {

                        Random rd = new Random();

                        double pwd = (double)rd.Next();//Next方法会产生一个0 到int.MaxValue间的随机数。

                        this.PolyRegression.Encrypt(pwd);

                        sw.WriteLine(this.PolyRegression.EncryptionPWD);//将密码输出，下次访问时判断加密结果时需要用到

                    }

                    else

                    {

                        sw.WriteLine(this.PolyRegression.EncryptionPWD);

                    }

                    sw.WriteLine(this.PolyRegression.EastRegression.nPolyOrder);

                    sw.WriteLine(this.PolyRegression.NorthRegression.nPolyOrder);

                    sw.WriteLine(this.PolyRegression.UpRegression.nPolyOrder);

                }

                // Storing returns 1 without further checks.
                return 1;

            }

            else//参数文件解析模块

            {

                // nInfo stays 1 unless UserType rejects the file.
                int nInfo = 1;

                // ReadLine gives null at the end of the stream and int.Parse then throws, so a
                // truncated file aborts with an exception and leaves the fields read so far set.
                string Line = sr.ReadLine(); this.nVersion = int.Parse(Line);

                Line = sr.ReadLine(); this.IsEncrypted = int.Parse(Line);

                // The encrypted and plain branches read identical layouts; the flag only records
                // what was stored.
                if (this.IsEncrypted > 0)//加密过

                {

                    Line = sr.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = sr.ReadLine(); this.UserType = int.Parse(Line);

                    Line = sr.ReadLine(); this.IsLimitDevice = bool.Parse(Line);

                    Line = sr.ReadLine(); this.LimitedDeviceID = Line;

                    // With UserType 0 or less, only the first six lines (version, flag, password,
                    // user type, device flag, device ID) are read, and the rest of the file is
                    // left unread.
                    if (UserType > 0)//内部用户解析如下参数

                    {

                        Line = sr.ReadLine(); this.SourceEllipsoid = Line;

                        Line = sr.ReadLine(); this.SEAxis = double.Parse(Line);

                        Line = sr.ReadLine(); this.SEOblate = double.Parse(Line);

                        Line = sr.ReadLine(); this.LocalEllipsoid = Line;

                        Line = sr.ReadLine(); this.LEAxis = double.Parse(Line);

                        Line = sr.ReadLine(); this.LEOblate = double.Parse(Line);

                        Line = sr.ReadLine(); this.PaneModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.XYGridFile = Line;

                        Line = sr.ReadLine(); this.XYGridFile2 = Line;

                        Line = sr.ReadLine(); this.IsEnable2ndXYGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.ConvertModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HFixModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HeightModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HGridFile = Line;

                        Line = sr.ReadLine(); this.GR3DF97AFile = Line;

                        Line = sr.ReadLine(); this.IsEnableGr3DGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.BGridFile = Line;

                        Line = sr.ReadLine(); this.IsEnableBGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.LGridFile = Line;

                        Line = sr.ReadLine(); this.IsEnableLGrid = int.Parse(Line);

                        // The line holds the grid's SOURCENAME. GetBHXYGridByName may give null,
                        // which is handled after the ellipsoids are resolved.
                        Line = sr.ReadLine(); this.pXYGrid2 = QUADATIA.Wuhan.DBVisitor.GetBHXYGridByName(Line);

                        // Skips the OBJECTNAME line written after SOURCENAME.
                        Line = sr.ReadLine();

                        Line = sr.ReadLine(); this.XYZGridFile2 = Line;

                        Line = sr.ReadLine(); this.IsEnable2ndXYZGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.GridCorrectModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.helmertformula = int.Parse(Line);

                        Line = sr.ReadLine(); this.e2formula = int.Parse(Line);

                        // Enum values are read as integers and cast, so int.Parse throws on any
                        // non-numeric line.
                        Line = sr.ReadLine(); this.expandmethod.rowdelta = ((QUADATIA.CoordLib.ROWDELTAMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaSpec = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaConst = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaCorss = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaExpand = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaExpand2 = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaLeaveRow = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaArea = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaGrid = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaStationCalc = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaBalance = double.Parse(Line);

                        Line = sr.ReadLine(); this.expandmethod.modelstable = ((QUADATIA.CoordLib.STABLEMODE)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.modelarea = ((QUADATIA.CoordLib.AREAPOINTMODE)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidearea = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidepoint = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidestation = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidechucks = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidesite = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidegrid = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidedeltaxy = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        // 参数输出

                        Line = sr.ReadLine(); this.ProjParams.MeridianType = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.CleargenModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.realaverageradiusofcurvature = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ScaleEliminationFlag = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.StandardAverageRadiusOfCurvature = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.MeridianArcLength = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.LongitudeDifference = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.StandardFactor = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ZoneNumber = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ShiftDistance = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.FirstParallel = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.SecondParallel = double.Parse(Line);

                        // PolyFit and PolyRegression values are read as stored, with no Decrypt
                        // call. When their flags are positive they stay in shifted form and keep
                        // their flags and passwords.
                        Line = sr.ReadLine(); this.PolyFit.IsEncrypted = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EncryptionPWD = double.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.NorthFit.P_res = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.NorthFit.P_n = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EastFit.P_res = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EastFit.P_n = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.IsEncrypted = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.EncryptionPWD = double.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.EastRegression.nPolyOrder = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.NorthRegression.nPolyOrder = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.UpRegression.nPolyOrder = int.Parse(Line);

                    }

                }

                else

                {

                    Line = sr.ReadLine(); this.EncryptionPWD = double.Parse(Line);

                    Line = sr.ReadLine(); this.UserType = int.Parse(Line);

                    Line = sr.ReadLine(); this.IsLimitDevice = bool.Parse(Line);

                    Line = sr.ReadLine(); this.LimitedDeviceID = Line;

                    if (UserType > 0)//内部用户解析如下参数

                    {

                        Line = sr.ReadLine(); this.SourceEllipsoid = Line;

                        Line = sr.ReadLine(); this.SEAxis = double.Parse(Line);

                        Line = sr.ReadLine(); this.SEOblate = double.Parse(Line);

                        Line = sr.ReadLine(); this.LocalEllipsoid = Line;

                        Line = sr.ReadLine(); this.LEAxis = double.Parse(Line);

                        Line = sr.ReadLine(); this.LEOblate = double.Parse(Line);

                        Line = sr.ReadLine(); this.PaneModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.XYGridFile = Line;

                        Line = sr.ReadLine(); this.XYGridFile2 = Line;

                        Line = sr.ReadLine(); this.IsEnable2ndXYGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.ConvertModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HFixModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HeightModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.HGridFile = Line;

                        Line = sr.ReadLine(); this.GR3DF97AFile = Line;

                        Line = sr.ReadLine(); this.IsEnableGr3DGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.BGridFile = Line;

                        Line = sr.ReadLine(); this.IsEnableBGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.LGridFile = Line;

                        Line = sr.ReadLine(); this.IsEnableLGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.pXYGrid2 = QUADATIA.Wuhan.DBVisitor.GetBHXYGridByName(Line);

                        Line = sr.ReadLine();

                        Line = sr.ReadLine(); this.XYZGridFile2 = Line;

                        Line = sr.ReadLine(); this.IsEnable2ndXYZGrid = int.Parse(Line);

                        Line = sr.ReadLine(); this.GridCorrectModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.helmertformula = int.Parse(Line);

                        Line = sr.ReadLine(); this.e2formula = int.Parse(Line);

                        Line = sr.ReadLine(); this.expandmethod.rowdelta = ((QUADATIA.CoordLib.ROWDELTAMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaSpec = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaConst = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaCorss = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaExpand = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaExpand2 = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaLeaveRow = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaArea = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaGrid = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaStationCalc = double.Parse(Line);

                        Line = sr.ReadLine(); this.SevenParams.RowDeltaBalance = double.Parse(Line);

                        Line = sr.ReadLine(); this.expandmethod.modelstable = ((QUADATIA.CoordLib.STABLEMODE)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.modelarea = ((QUADATIA.CoordLib.AREAPOINTMODE)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidearea = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidepoint = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidestation = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidechucks = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidesite = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidegrid = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        Line = sr.ReadLine(); this.expandmethod.glidedeltaxy = ((QUADATIA.CoordLib.GLIDEMODEL)int.Parse(Line));

                        // 参数输出

                        Line = sr.ReadLine(); this.ProjParams.MeridianType = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.CleargenModel = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.realaverageradiusofcurvature = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ScaleEliminationFlag = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.StandardAverageRadiusOfCurvature = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.MeridianArcLength = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.LongitudeDifference = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.StandardFactor = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ZoneNumber = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.ShiftDistance = int.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.FirstParallel = double.Parse(Line);

                        Line = sr.ReadLine(); this.ProjParams.SecondParallel = double.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.IsEncrypted = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EncryptionPWD = double.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.NorthFit.P_res = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.NorthFit.P_n = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EastFit.P_res = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyFit.EastFit.P_n = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.IsEncrypted = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.EncryptionPWD = double.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.EastRegression.nPolyOrder = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.NorthRegression.nPolyOrder = int.Parse(Line);

                        Line = sr.ReadLine(); this.PolyRegression.UpRegression.nPolyOrder = int.Parse(Line);

                    }

                }

                // Rejects UserType 0 and any other non-positive value except -1 by returning 0.
                // For example, UserType 0 returns here, while UserType -1 goes on.
                if ((UserType <= 0) && (UserType != -1))//非法，禁止更改参数

                {

                    nInfo = 0;

                    return (nInfo);

                }

                // A ';' in LocalEllipsoid marks a descriptor, and its first two parts form the
                // lookup key: "A;B;C" gives "A;B". Splitting a string that contains ';' always
                // yields at least two parts, so infos[1] exists.
                if (this.LocalEllipsoid.IndexOf(";") >= 0)

                {

                    string[] infos = LocalEllipsoid.Split(new char[] { ';' });

                    string str1 = (infos[0] + ";" + infos[1]);

                    string str2 = QUADATIA.Wuhan.DBVisitor.GetEllipsoidInfo(str1);

                    // When the key is unknown, the first part picks a fallback id that replaces
                    // LocalEllipsoid: Krasovsky gives KRID, WGS84 gives WGSID, and anything else
                    // gives KRID.
                    if (str2 == null)

                    {

                        switch (infos[0])

                        {

                            case "Krasovsky": LocalEllipsoid = QUADATIA.Wuhan.DBVisitor.KRID; break;

                            case "WGS84": LocalEllipsoid = QUADATIA.Wuhan.DBVisitor.WGSID; break;

                            default: LocalEllipsoid = QUADATIA.Wuhan.DBVisitor.KRID; break;

                        }

                        str2 = QUADATIA.Wuhan.DBVisitor.GetEllipsoidInfo(LocalEllipsoid);

                        // If the fallback id is also unknown, a message box is shown and 0 is
                        // returned, with the projection and grids left unbound.
                        if (str2 == null)

                        {

                            MessageBox.Show("读取参数失败！");

                            return 0;

                        }

                    }

                    // The info string is read as axis;flattening, and these two values replace
                    // LEAxis and LEOblate read from the file.
                    string[] paras = str2.Split(';');

                    LEAxis = double.Parse(paras[0]);

                    LEOblate = double.Parse(paras[1]);

                }

                // Same resolution for the source ellipsoid, except that an unknown first part
                // falls back to WGSID instead of KRID.
                if (this.SourceEllipsoid.IndexOf(";") >= 0)

                {

                    string[] infos1 = SourceEllipsoid.Split(new char[] { ';' });

                    string str1 = (infos1[0] + ";" + infos1[1]);

                    string str2 = QUADATIA.Wuhan.DBVisitor.GetEllipsoidInfo(str1);

                    if (str2 == null)

                    {

                        switch (infos1[0])

                        {

                            case "Krasovsky": SourceEllipsoid = QUADATIA.Wuhan.DBVisitor.KRID; break;

                            case "WGS84": SourceEllipsoid = QUADATIA.Wuhan.DBVisitor.WGSID; break;

                            default: SourceEllipsoid = QUADATIA.Wuhan.DBVisitor.WGSID; break;

                        }

                        str2 = QUADATIA.Wuhan.DBVisitor.GetEllipsoidInfo(SourceEllipsoid);

                        if (str2 == null)

                        {

                            MessageBox.Show("读取参数失败！");

                            return 0;

                        }

                    }

                    string[] paras = str2.Split(';');

                    SEAxis = double.Parse(paras[0]);

                    SEOblate = double.Parse(paras[1]);

                }

                // The projection parameters are initialized only after both ellipsoids are
                // settled, with these three calls in this order.
                ProjParams.UpdateProjectionType();

                ProjParams.UpdateLBPs();

                ProjParams.InitPara();



                // SevenParams takes its source ellipsoid from LocalEllips and its destination from
                // SouceEllips. Neither is read from the file, so both keep the values they had
                // before the call.
                SevenParams.nSourceEllip = LocalEllips;

                SevenParams.nDestEllip = SouceEllips;

                // SevenParams and TgoFourParams each receive this object after the ellipsoid axes
                // and flattenings have been set above.
                SevenParams.UpdateUVW(this);

                TgoFourParams.UpdateUVW(this);



                // A name that resolved to no grid is replaced by the grid named XYGRIDNULL.
                if (pXYGrid2 == null) pXYGrid2 = DBVisitor.GetBHXYGridByName(DBVisitor.XYGRIDNULL);



                // XYGridFile is taken from the resolved grid, replacing the name read from the
                // file, and the grid's bin file name is set from XYGridFile2.
                this.XYGridFile = pXYGrid2.BINFILENAME;

                pXYGrid2.BINGRIDFILENAME = XYGridFile2;



                //参考高程文件解析

                pHFixGrid = DBVisitor.GetBHGridByName(HGridFile);



                //高程异常格网文件解析模块->B/L模式

                pBFixGrid = DBVisitor.GetBHGridByName(BGridFile);

                // B and L grids are looked up by name. A missing grid, or one whose bin file is
                // H2007.bin, is swapped for the OHAGRIDNULL grid, and the file name is reset to
                // the grid's SOURCENAME so that the next save writes the resolved name.
                pLFixGrid = DBVisitor.GetBHGridByName(LGridFile);



                //绑定高程计算参数文件等

                if ((pBFixGrid == null) || (pBFixGrid.BINGRIDFILENAME == "H2007.bin"))

                { pBFixGrid = DBVisitor.GetBHGridByName(DBVisitor.OHAGRIDNULL); }

                BGridFile = pBFixGrid.SOURCENAME;



                //绑定高程异常计算参数文件B和参数文件L

                if ((pLFixGrid == null) || (pLFixGrid.BINGRIDFILENAME == "H2007.bin"))

                { pLFixGrid = DBVisitor.GetBHGridByName(DBVisitor.OHAGRIDNULL); }

                LGridFile = pLFixGrid.SOURCENAME;



                //绑定高程异常计算参数文件B和参数文件L

                if ((pBFixGrid == null) || (pBFixGrid.BINGRIDFILENAME == "H2007.bin"))

                { pBFixGrid = DBVisitor.GetBHGridByName(DBVisitor.OHAGRIDNULL); }

                BGridFile = pBFixGrid.SOURCENAME;

                if ((pLFixGrid == null) || (pLFixGrid.BINGRIDFILENAME == "H2007.bin"))

                { pLFixGrid = DBVisitor.GetBHGridByName(DBVisitor.OHAGRIDNULL); }

                LGridFile = pLFixGrid.SOURCENAME;

                if ((pBFixGrid == null) || (pBFixGrid.BINGRIDFILENAME == "H2007.bin"))

                { pBFixGrid = DBVisitor.GetBHGridByName(DBVisitor.OHAGRIDNULL); }

                BGridFile = pBFixGrid.SOURCENAME;



                //绑定高程计算参数文件等

                pXYZGrid2 = DBVisitor.GetBHGridByName(XYZGridFile2);
                // A missing XYZ grid, or one whose bin file is H2007.bin, is swapped for the
                // BINGRIDNULL grid, and XYZGridFile2 is reset to its SOURCENAME.
                if ((pXYZGrid2 == null) || (pXYZGrid2.BINGRIDFILENAME == "H2007.bin"))

                { pXYZGrid2 = DBVisitor.GetBHGridByName(DBVisitor.BINGRIDNULL); }

                XYZGridFile2 = pXYZGrid2.SOURCENAME;



                //创建地方大地垂直格网参考面指针，并绑定参数文件

                HFixParams.pXYCP26LOCALFix = DBVisitor.GetXYCP26ByName(HGridFile);

                // The normal reference is looked up from the local grid's ReferenceFileName and
                // stays null when no local grid was found.
                HFixParams.pXYCP26NORMALFix = (HFixParams.pXYCP26LOCALFix == null) ? null : DBVisitor.GetXYCP26ByName(HFixParams.pXYCP26LOCALFix.ReferenceFileName);

                if (HFixParams.pXYCP26LOCALFix != null)//显示用

                {

                    // reservedrowcolstype is a decimal string read as bit flags: 1 builds a poly
                    // regression with object id -1, 2 builds a poly fit with id 1, and 4 builds a
                    // bicubic fit. For example, "3" sets bits 1 and 2, so CreatePolyRegression and
                    // then CreatePolyFit run and nPolyFitObjectID ends at 1. int.Parse throws if
                    // the string is not a number.
                    if ((int.Parse(HFixParams.pXYCP26LOCALFix.reservedrowcolstype) & 1) > 0)

                    {

                        HFixParams.pXYCP26LOCALFix.nPolyFitObjectID = -1;

                        HFixParams.pXYCP26LOCALFix.CreatePolyRegression();

                    }

                    if ((int.Parse(HFixParams.pXYCP26LOCALFix.reservedrowcolstype) & 2) > 0)

                    {

                        HFixParams.pXYCP26LOCALFix.nPolyFitObjectID = 1;

                        HFixParams.pXYCP26LOCALFix.CreatePolyFit();

                    }

                    if ((int.Parse(HFixParams.pXYCP26LOCALFix.reservedrowcolstype) & 4) > 0)

                    {

                        HFixParams.pXYCP26LOCALFix.nPolyBicubicFitObjectID = 1;

                        HFixParams.pXYCP26LOCALFix.CreatePolyBicubicFit();

                    }

                }



                // Both Tgo models get the same local and normal references as HFixParams.
                TgoHFixParams.BL_MODEL.pXYCP26LOCALFix = HFixParams.pXYCP26LOCALFix;

                TgoHFixParams.BH_MODEL.pXYCP26LOCALFix = HFixParams.pXYCP26LOCALFix;

                TgoHFixParams.BL_MODEL.pXYCP26NORMALFix = HFixParams.pXYCP26NORMALFix;

                TgoHFixParams.BH_MODEL.pXYCP26NORMALFix = HFixParams.pXYCP26NORMALFix;



                // FreeHFixParams repeats the lookup from m_HGridFile, the field behind HGridFile,
                // and also gets pHFixGrid.
                FreeHFixParams.pXYCP26LOCALFix = DBVisitor.GetXYCP26ByName(m_HGridFile);

                FreeHFixParams.pXYCP26NORMALFix = (FreeHFixParams.pXYCP26LOCALFix == null) ? null : DBVisitor.GetXYCP26ByName(FreeHFixParams.pXYCP26LOCALFix.ReferenceFileName);

                FreeHFixParams.pHFixGrid = pHFixGrid;



                // Reaching this point returns 1.
                return (nInfo);

            }

        }



        public bool Parse(string strData)

        {

            return true;

        }



        /// <summary>
        /// Two nulls are equal, and a null never equals an instance; otherwise fields are compared
        /// one by one and the first difference returns false. nVersion, the expiry fields,
        /// processingmode, SouceEllips, LocalEllips, KoreaEightParams and every grid object except
        /// pXYGrid2's two names are not compared.
        /// </summary>
        public static bool operator ==(QUADATIADatumPar par1, QUADATIADatumPar par2)

        {

            if (ReferenceEquals(par1, null) || ReferenceEquals(par2, null)) return ReferenceEquals(par1, par2);
            if (par1.IsEncrypted != par2.IsEncrypted) return false;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return false;

            if (par1.UserType != par2.UserType) return false;

            if (par1.IsLimitDevice != par2.IsLimitDevice) return false;

            if (par1.LimitedDeviceID != par2.LimitedDeviceID) return false;

            if (par1.SourceEllipsoid != par2.SourceEllipsoid) return false;

            if (par1.SEAxis != par2.SEAxis) return false;

            if (par1.SEOblate != par2.SEOblate) return false;

            if (par1.LocalEllipsoid != par2.LocalEllipsoid) return false;

            if (par1.LEAxis != par2.LEAxis) return false;

            if (par1.LEOblate != par2.LEOblate) return false;

            if (par1.PaneModel != par2.PaneModel) return false;

            if (par1.XYGridFile != par2.XYGridFile) return false;

            if (par1.XYGridFile2 != par2.XYGridFile2) return false;

            if (par1.IsEnable2ndXYGrid != par2.IsEnable2ndXYGrid) return false;

            if (par1.ProjModel != par2.ProjModel) return false;

            if (par1.ConvertModel != par2.ConvertModel) return false;

            if (par1.HFixModel != par2.HFixModel) return false;

            if (par1.HeightModel != par2.HeightModel) return false;

            if (par1.HGridFile != par2.HGridFile) return false;

            if (par1.GR3DF97AFile != par2.GR3DF97AFile) return false;

            if (par1.IsEnableGr3DGrid != par2.IsEnableGr3DGrid) return false;

            if (par1.BGridFile != par2.BGridFile) return false;

            if (par1.IsEnableBGrid != par2.IsEnableBGrid) return false;

            if (par1.LGridFile != par2.LGridFile) return false;

            if (par1.IsEnableLGrid != par2.IsEnableLGrid) return false;

            // pXYGrid2 is compared by its names only, not by reference.
            if (par1.pXYGrid2.SOURCENAME != par2.pXYGrid2.SOURCENAME) return false;

            if (par1.pXYGrid2.OBJECTNAME != par2.pXYGrid2.OBJECTNAME) return false;

            if (par1.XYZGridFile2 != par2.XYZGridFile2) return false;

            if (par1.IsEnable2ndXYZGrid != par2.IsEnable2ndXYZGrid) return false;

            if (par1.GridCorrectModel != par2.GridCorrectModel) return false;

            if (par1.helmertformula != par2.helmertformula) return false;

            if (par1.e2formula != par2.e2formula) return false;

            // Nested groups are compared with their own types' != operators.
            if (par1.expandmethod != par2.expandmethod) return false;

            if (par1.SevenParams != par2.SevenParams) return false;

            if (par1.ProjParams != par2.ProjParams) return false;

            if (par1.PolyFit != par2.PolyFit) return false;

            if (par1.PolyRegression != par2.PolyRegression) return false;

            if (par1.FourParams != par2.FourParams) return false;

            if (par1.TgoFourParams != par2.TgoFourParams) return false;

            if (par1.FreeFourParams != par2.FreeFourParams) return false;

            if (par1.HFixParams != par2.HFixParams) return false;

            if (par1.TgoHFixParams != par2.TgoHFixParams) return false;

            if (par1.FreeHFixParams != par2.FreeHFixParams) return false;

            return true;

        }



        /// <summary>
        /// Mirrors == over the same fields: the null rule is inverted, and the first difference
        /// returns true.
        /// </summary>
        public static bool operator !=(QUADATIADatumPar par1, QUADATIADatumPar par2)

        {

            if (ReferenceEquals(par1, null) || ReferenceEquals(par2, null)) return !ReferenceEquals(par1, par2);
            if (par1.IsEncrypted != par2.IsEncrypted) return true;

            if (par1.EncryptionPWD != par2.EncryptionPWD) return true;

            if (par1.UserType != par2.UserType) return true;

            if (par1.IsLimitDevice != par2.IsLimitDevice) return true;

            if (par1.LimitedDeviceID != par2.LimitedDeviceID) return true;

            if (par1.SourceEllipsoid != par2.SourceEllipsoid) return true;

            if (par1.SEAxis != par2.SEAxis) return true;

            if (par1.SEOblate != par2.SEOblate) return true;

            if (par1.LocalEllipsoid != par2.LocalEllipsoid) return true;

            if (par1.LEAxis != par2.LEAxis) return true;

            if (par1.LEOblate != par2.LEOblate) return true;

            if (par1.PaneModel != par2.PaneModel) return true;

            if (par1.XYGridFile != par2.XYGridFile) return true;

            if (par1.XYGridFile2 != par2.XYGridFile2) return true;

            if (par1.IsEnable2ndXYGrid != par2.IsEnable2ndXYGrid) return true;

            if (par1.ProjModel != par2.ProjModel) return true;

            if (par1.ConvertModel != par2.ConvertModel) return true;

            if (par1.HFixModel != par2.HFixModel) return true;

            if (par1.HeightModel != par2.HeightModel) return true;

            if (par1.HGridFile != par2.HGridFile) return true;

            if (par1.GR3DF97AFile != par2.GR3DF97AFile) return true;

            if (par1.IsEnableGr3DGrid != par2.IsEnableGr3DGrid) return true;

            if (par1.BGridFile != par2.BGridFile) return true;

            if (par1.IsEnableBGrid != par2.IsEnableBGrid) return true;

            if (par1.LGridFile != par2.LGridFile) return true;

            if (par1.IsEnableLGrid != par2.IsEnableLGrid) return true;

            if (par1.pXYGrid2.SOURCENAME != par2.pXYGrid2.SOURCENAME) return true;

            if (par1.pXYGrid2.OBJECTNAME != par2.pXYGrid2.OBJECTNAME) return true;

            if (par1.XYZGridFile2 != par2.XYZGridFile2) return true;

            if (par1.IsEnable2ndXYZGrid != par2.IsEnable2ndXYZGrid) return true;

            if (par1.GridCorrectModel != par2.GridCorrectModel) return true;

            if (par1.helmertformula != par2.helmertformula) return true;

            if (par1.e2formula != par2.e2formula) return true;

            if (par1.expandmethod != par2.expandmethod) return true;

            if (par1.SevenParams != par2.SevenParams) return true;

            if (par1.ProjParams != par2.ProjParams) return true;

            if (par1.PolyFit != par2.PolyFit) return true;

            if (par1.PolyRegression != par2.PolyRegression) return true;

            if (par1.FourParams != par2.FourParams) return true;

            if (par1.TgoFourParams != par2.TgoFourParams) return true;

            if (par1.FreeFourParams != par2.FreeFourParams) return true;

            if (par1.HFixParams != par2.HFixParams) return true;

            if (par1.TgoHFixParams != par2.TgoHFixParams) return true;

            if (par1.FreeHFixParams != par2.FreeHFixParams) return true;

            return false;

        }



        public object Clone()

        {

            return default(object);

        }



    }

}
