/*
 * Two value structs hold coordinate-transformation settings: an eight-value parameter set (origin,
 * shifts, an angle, a factor and a centre point) and a larger set of map-projection parameters.
 * Each struct writes itself to, and reads itself back from, a line-oriented text stream. From
 * version 7 the numbers on a line are comma separated, and pairs of lines holding double.MinValue
 * sit between groups as separators that the reader skips. Angles are kept in radians internally:
 * the Text property setters, the Lat0/Lon0 setters, UpdateProjectionType and UpdateLBPs convert
 * from degrees or DMS on the way in. Encrypt and Decrypt apply an invertible scramble with the
 * same pwd, and == / != compare the stored parameters exactly.
 */
using System;
using System.IO;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// Value type, so plain assignment already copies all fields; the eight private doubles are
    /// reached only through the properties, DataTextOut, Encrypt/Decrypt, Clone and the operators.
    /// </summary>
    public struct QUADATIAKoreaEightPar
    {
        private double m_dX0;               // the origin coordinates
        private double m_dY0;               // the origin coordinates
        private double m_dDx;
        private double m_dDy;
        private double m_dT;                // rotation angle
        private double m_dK;                // scale factor
        private double m_dLat0;             // the center point
        private double m_dLon0;             // the center point

        /// <summary>
        /// IsEncrypted and EncryptionPWD are saved and read with the parameters, but Encrypt and
        /// Decrypt never set them and == / != never compare them, so the caller must keep them in
        /// step with the state of the eight doubles.
        /// </summary>
        public int IsEncrypted;                 // save is 2010.8.26
        public double EncryptionPWD;            // save is 2010.8.26

        /// <summary>
        /// bStore selects the direction: true writes to sw and leaves rw unused, false reads from
        /// rw and leaves sw unused. The reader expects exactly the line layout the writer produces
        /// for the same nVersion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DataTextOut(StreamWriter sw, StreamReader rw, int nVersion, bool bStore)
        {
            if (bStore)     // 将结构信息保存到文件（以文本格式保存）
            {
                if (nVersion >= 7)
                {
                    // The record opens with an empty line, which the reader's first ReadLine
                    // discards.
                    sw.WriteLine("");
                    sw.WriteLine(String.Format("{0},{1},{2},{3}", m_dX0, m_dY0, m_dDx, m_dDy));
                    // These two separator lines are what the reader skips with its two consecutive
                    // ReadLine calls before the second data line.
                    sw.WriteLine(double.MinValue);
                    sw.WriteLine(double.MinValue);
                    // The second data line carries six fields in a fixed order (T, K, Lat0, Lon0,
                    // IsEncrypted, EncryptionPWD); the reader takes them by index 0 to 5, so the
                    // two lists must change together.
                    sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}", m_dT, m_dK, m_dLat0, m_dLon0, IsEncrypted, EncryptionPWD));
                    // Flush pushes the buffered record out to the stream before control returns,
                    // so a caller reading the same file afterwards sees it.
                    sw.Flush();
                }
            }
            else           // 这是从文件读取结构信息
            {
                // Reading always consumes the leading empty line and the first data line, whatever
                // nVersion is, while storing writes nothing below version 7.
                string szLine, szLines = rw.ReadLine();       // Skip One Lines
                szLine = szLines = rw.ReadLine();
                // Each field is pulled from the same saved line szLine by zero-based index into
                // the scratch string szLines, then converted; index 0 to 3 match the write order
                // X0, Y0, Dx, Dy.
                Global.GetWord(szLine, 0, ",", ref szLines);
                m_dX0 = Global.ToDouble(szLines);
                Global.GetWord(szLine, 1, ",", ref szLines);
                m_dY0 = Global.ToDouble(szLines);
                Global.GetWord(szLine, 2, ",", ref szLines);
                m_dDx = Global.ToDouble(szLines);
                Global.GetWord(szLine, 3, ",", ref szLines);
                m_dDy = Global.ToDouble(szLines);
                if (nVersion >= 7)
                {
                    // These two reads step over the double.MinValue separator lines; dropping
                    // either shifts every following field by one line.
                    szLines = rw.ReadLine();       // Skip One Lines
                    szLines = rw.ReadLine();

                    szLine = szLines = rw.ReadLine();
                    Global.GetWord(szLine, 0, ",", ref szLines);
                    m_dT = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 1, ",", ref szLines);
                    m_dK = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 2, ",", ref szLines);
                    m_dLat0 = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 3, ",", ref szLines);
                    m_dLon0 = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 4, ",", ref szLines);
                    // IsEncrypted is parsed as an integer, unlike the other five fields on this
                    // line, matching how it was written.
                    IsEncrypted = Global.ToInt(szLines);
                    Global.GetWord(szLine, 5, ",", ref szLines);
                    EncryptionPWD = Global.ToDouble(szLines);
                }
            }
        }

        /// <summary>
        /// Replaces each of the eight doubles x with (x + pwd) * pwd; Decrypt undoes this with the
        /// same pwd. For example, x = 2 and pwd = 3 gives (2 + 3) * 3 = 15. IsEncrypted and
        /// EncryptionPWD are left unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Encrypt(double pwd)
        {
            m_dX0 = (m_dX0 + pwd) * pwd;
            m_dY0 = (m_dY0 + pwd) * pwd;
            m_dDx = (m_dDx + pwd) * pwd;
            m_dDy = (m_dDy + pwd) * pwd;
            m_dT = (m_dT + pwd) * pwd;
            m_dK = (m_dK + pwd) * pwd;
            m_dLat0 = (m_dLat0 + pwd) * pwd;
            m_dLon0 = (m_dLon0 + pwd) * pwd;
        }

        /// <summary>
        /// Inverse of Encrypt: x / pwd - pwd. Tracing the Encrypt example, 15 / 3 - 3 = 2 restores
        /// the value; floating-point rounding can leave tiny differences after a round trip, which
        /// == would then report as unequal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Decrypt(double pwd)
        {
            m_dX0 = m_dX0 / pwd - pwd;
            m_dY0 = m_dY0 / pwd - pwd;
            m_dDx = m_dDx / pwd - pwd;
            m_dDy = m_dDy / pwd - pwd;
            m_dT = m_dT / pwd - pwd;
            m_dK = m_dK / pwd - pwd;
            m_dLat0 = m_dLat0 / pwd - pwd;
            m_dLon0 = m_dLon0 / pwd - pwd;
        }

        /// <summary>
        /// Always returns an empty string; the eight parameters are not formatted here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetString()
        {
            return "";
        }

        public double OriginX
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dX0; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dX0 = value; }
        }

        public double OriginY
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dY0; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dY0 = value; }
        }

        public double DeltaX
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dDx; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dDx = value; }
        }

        public double DeltaY
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dDy; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dDy = value; }
        }

        public double ScaleFactorT
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dT; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dT = value; }
        }

        public string ScaleFactorText
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            // The string goes through Global.ToDegree and is stored as returned, without the
            // Saint.PI / 180 scaling that the other Text setters apply; the getter returns an
            // empty string.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dT = Global.ToDegree(value); }
        }

        public double Constant
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dK; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dK = value; }
        }

        public double Lat0
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { 
                // m_dLat0 holds radians: it is scaled by 180 / Saint.PI to degrees and then handed
                // to Deg2DMS with argument 3. For example, a stored Saint.PI / 4 reaches Deg2DMS
                // as 45.
                double d = Global.DMS[1].Deg2DMS(180.0 * m_dLat0 / Saint.PI, 3);
                return d; 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Reverse path of the getter: DMS2Deg (argument 4) turns the DMS value into
                // degrees, and the result is scaled by Saint.PI / 180 to radians before storing.
                m_dLat0 = Saint.PI / 180.0 * Global.DMS[1].DMS2Deg(value, 4);
            }
        }

        public double Lon0
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Same conversion as Lat0, applied to m_dLon0: radians become degrees and then go
                // through Deg2DMS with argument 3.
                double d = Global.DMS[1].Deg2DMS(180 * m_dLon0 / Saint.PI, 3);
                return d; 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // DMS value becomes degrees through DMS2Deg with argument 4, then radians for
                // storage.
                m_dLon0 = Saint.PI / 180.0 * Global.DMS[1].DMS2Deg(value, 4);
            }
        }

        /// <summary>
        /// Builds the copy field by field onto a parameterless (all-zero) struct and returns it by
        /// value, so later changes to either instance do not reach the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public QUADATIAKoreaEightPar Clone()
        {
            QUADATIAKoreaEightPar projPars = new QUADATIAKoreaEightPar();
            projPars.m_dX0 = this.m_dX0;
            projPars.m_dY0 = this.m_dY0;
            projPars.m_dDx = this.m_dDx;
            projPars.m_dDy = this.m_dDy;
            projPars.m_dT = this.m_dT;
            projPars.m_dK = this.m_dK;
            projPars.m_dY0 = this.m_dY0;
            projPars.m_dLat0 = this.m_dLat0;
            projPars.m_dLon0 = this.m_dLon0;
            projPars.m_dLat0 = this.m_dLat0;
            projPars.IsEncrypted = this.IsEncrypted;
            projPars.EncryptionPWD = this.EncryptionPWD;
            return projPars;
        }

        /// <summary>
        /// Compares the stored doubles with exact ==, so values that differ only by rounding count
        /// as different, and a NaN in any field makes the result false. IsEncrypted and
        /// EncryptionPWD take no part in the comparison.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator ==(QUADATIAKoreaEightPar par1, QUADATIAKoreaEightPar par2)
        {
            if (par1.m_dX0 == par2.m_dX0 &&
                par1.m_dY0 == par2.m_dY0 &&
                par1.m_dDx == par2.m_dDx &&
                par1.m_dDy == par2.m_dDy &&
                par1.m_dT == par2.m_dT &&
                par1.m_dK == par2.m_dK &&
                par1.m_dY0 == par2.m_dY0 &&
                par1.m_dLat0 == par2.m_dLat0 &&
                par1.m_dLon0 == par2.m_dLon0 &&
                par1.m_dLat0 == par2.m_dLat0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true as soon as any compared field differs; it checks the same fields as ==, so
        /// for inputs without NaN it gives the opposite result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(QUADATIAKoreaEightPar par1, QUADATIAKoreaEightPar par2)
        {
            if (par1.m_dX0 != par2.m_dX0 ||
                par1.m_dY0 != par2.m_dY0 ||
                par1.m_dDx != par2.m_dDx ||
                par1.m_dDy != par2.m_dDy ||
                par1.m_dT != par2.m_dT ||
                par1.m_dK != par2.m_dK ||
                par1.m_dY0 != par2.m_dY0 ||
                par1.m_dLat0 != par2.m_dLat0 ||
                par1.m_dLon0 != par2.m_dLon0 ||
                par1.m_dLat0 != par2.m_dLat0)
                return true;
            else
                return false;
        }
	};

    /// <summary>
    /// Holds projection parameters in private fields, with angles in radians, and settings read
    /// from a parameter file in public fields (degrees). The public fields affect the private ones
    /// only when UpdateProjectionType, UpdateLBPs or InitPara is called.
    /// </summary>
    public struct QUADATIAProjPars
	{
        private double m_dRc;
		private double m_dAc;
        private double m_dLo;   // 本原子午线经度, 原点经度
        private double m_dBo;
        private double m_dNF;   // 北方坐标的纵坐标增值 north shift
        private double m_dEF;   // 东方坐标的横坐标增值 east shift
		private double m_dEC;
		private double m_dNC;
        private double m_dFE;   // 假东
        private double m_dFN;   // 假北
        private double m_dB1;
        private double m_dB2;
		// September 2003
		private double m_dBf;	// The latitude of the false origin. see pp45-49, 
		private double m_dLf;	// The longitude of the false origin.
        // for Lambert projection.
		private double m_dBc;	// Latitude of center. for Albers projection
		private double m_dLc;	// Longitude of center. for Albers projection
		private double m_dBp;	// Latitude of first point. for Albers projection
		private double m_dLi;	// Longitude of first point. for Albers projection
        // September 2003
		private double m_dKo;	// The scale on the central parallel. for Albers projection
		private double m_dKc;	// The scale on the center meridian. for Albers projection
		private double m_dKp;	// The scale on the first point. for  Albers projection.
		private int m_nW;	// The sense of the longitude, 1 increasing to the West; -1 increasing to th east. see pp47
		private double m_dPH;	// 投影方向与真北之间的角度 hour angle

        private int m_nAdd; // 给坐标值增加常数 缺省=0
                            //  0 - 不给坐标值增值
                            //  1 - 将北方坐标增加 500 000m
                            //  2 - 将北方坐标增加 1 000 000m
                            //  3 - 将北方坐标增加 2 000 000m

        private bool m_bAdd; // 给坐标值增加常数
                             //  true:  Add values to both north and east
                             //  false: False north

        private bool m_bNorth;   // 北半球坐标或南半球坐标(仅用于UTM)
                                 //	true:  NORTH : northern hemisphere
                                 //false: SOUTH : southern hemisphere
        private bool m_bEath;    // 考虑地球曲率的影响或不考虑地球曲率的影响(仅用于高斯投影)
                                 //	true:  ON : earth curvature to be included default
                                 //false: OFF : earth curvature to be ignored why?

        public int IsEncrypted;                 // 若为1则表示椭球已加密  save is 2010.8.26
        public double EncryptionPWD;            // 加密口令，若为空或为0表示没有加密  save is 2010.8.26

        // 参数文件中的投影设置（角度为度）
        public int MeridianType;                // 中央子午线类型: 0 - 3度带, 1 - 6度带, 其他 - 自定义
        public int CleargenModel;
        public int realaverageradiusofcurvature;
        public int ScaleEliminationFlag;
        public double StandardAverageRadiusOfCurvature;
        public double MeridianArcLength;
        public double LongitudeDifference;
        public double StandardFactor;           // 中央子午线尺度比
        public int ZoneNumber;                  // 带号
        public int ShiftDistance;               // 东偏移(m)
        public double FirstParallel;            // 第一标准纬线
        public double SecondParallel;           // 第二标准纬线

        /// <summary>
        /// 按带号更新中央子午线（3度带、6度带）
        /// </summary>
        public void UpdateProjectionType()
        {
            // A zone number of zero or below leaves the central meridian unchanged, as does any
            // MeridianType other than 0 or 1.
            if (ZoneNumber <= 0) return;
            // For 3-degree zones the meridian is 3 × zone degrees; for 6-degree zones it is 6 ×
            // zone − 3 degrees. Zone 39 with type 0 gives 117, and zone 20 with type 1 gives 117
            // as well; the value is stored in radians.
            if (MeridianType == 0) m_dLo = Saint.PI / 180.0 * 3.0 * ZoneNumber;
            else if (MeridianType == 1) m_dLo = Saint.PI / 180.0 * (6.0 * ZoneNumber - 3.0);
        }

        /// <summary>
        /// 更新 Lambert 标准纬线
        /// </summary>
        public void UpdateLBPs()
        {
            // Both parallels are held in degrees in the public fields and are stored here in
            // radians. For example, FirstParallel = 25 becomes 25 × Saint.PI / 180.
            m_dB1 = Saint.PI / 180.0 * FirstParallel;
            m_dB2 = Saint.PI / 180.0 * SecondParallel;
        }

        /// <summary>
        /// 由文件中的尺度比与东偏移初始化投影参数
        /// </summary>
        public void InitPara()
        {
            // Copies only these two file settings: StandardFactor becomes m_dKo and the integer
            // ShiftDistance becomes the false easting m_dFE. The caller must set both fields
            // before calling; other settings need their own Update method.
            m_dKo = StandardFactor;
            m_dFE = ShiftDistance;
        }

        /// <summary>
        /// 投影信息：0 中文, 其他 英文
        /// </summary>
        public string GetInfoByLanguageType(int nLanguage)
        {
            // nLanguage 0 picks the Chinese labels and any other value picks the English ones;
            // both arrays list the five items in the same order.
            string[] names = nLanguage == 0 ? new string[] { "中央子午线", "尺度比", "假东", "假北", "投影面高" }
                                            : new string[] { "Central meridian", "Scale factor", "False east", "False north", "Projection height" };
            // Only the central meridian is converted from radians to degrees for display; scale
            // factor, false east, false north and m_dPH are printed as stored. Each of the five
            // lines ends in "\n".
            return names[0] + ": " + (m_dLo * 180.0 / Saint.PI).ToString() + "\n" + names[1] + ": " + m_dKo.ToString() + "\n"
                + names[2] + ": " + m_dFE.ToString() + "\n" + names[3] + ": " + m_dFN.ToString() + "\n" + names[4] + ": " + m_dPH.ToString() + "\n";
        }
#region inner function for ver 1.0.xxxx
        /// <summary>
        /// Fills the private parameters with fixed defaults. A struct made with new
        /// QUADATIAProjPars() instead, as Clone does, starts with every field zero or false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public QUADATIAProjPars(bool init)
		{
			m_dRc = 6378137.0;
			m_dAc = 1.0/298.275;
			// Angle defaults are given in degrees and stored in radians; 120 becomes 120 ×
			// Saint.PI / 180.
			m_dLo = Saint.PI/180.0 * 120.0;
			m_dBo = Saint.PI/180.0 * 23.166666;
			m_dNF = m_dEF = 0.0;
			// These two constants are taken from Global at construction time, so later changes to
			// those Global values do not affect an existing instance.
			m_dEC = Global.m_dME2;
			m_dNC = Global.m_dMNC;
			m_dFE = 0.0;
			m_dFN = 0.0;
			m_dB1 = Saint.PI / 180.0 * 25.0;
			m_dB2 = Saint.PI / 180.0 * 47.0;
			m_dBf = m_dLf = 0.0;
			m_dBc = m_dLc = 0.0;
			m_dBp = m_dLi = 0.0;
			// All three scale factors default to 1, and m_nW defaults to 1; the meaning of m_nW's
			// sign is given in its field comment.
			m_dKo = m_dKc = m_dKp = 1.0;
			m_nW = 1;
			m_dPH = 0.0;

            IsEncrypted = 0;
            EncryptionPWD = 0.0;

            m_nAdd = 0;
			m_bAdd = true;
			m_bNorth = true;
			m_bEath = true;
		}

        /// <summary>
        /// Loads the main parameters from Global values through the property setters, which assign
        /// the fields directly. It leaves m_dBf through m_dPH, m_nW and the three bool flags as
        /// they were.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitPPS()
        {
            RadiusCenter = Global.m_dMRc;
            AxisCoefficient = Global.m_dMAc;
            Longitude = Global.m_dMLo;
            Bearing = Global.m_dMBo;
            NorthFalse = Global.m_dMNF;     // false DY
            EastFalse = Global.m_dMEF;     // false DX
            EastConstant = Global.m_dME2;
            NorthConstant = Global.m_dMNC;
            FalseEast = Global.m_dMFE;
            FalseNorth = Global.m_dMFN;
            Add = Global.m_nMAdd;
            Bound1 = Global.m_dM68eLatLowF;//25度
            Bound2 = Global.m_dM48NLatUpper;//47度
            IsEncrypted = Global.m_nEncrypt;
            EncryptionPWD = Global.m_dEncryptPwd;
        }

        /// <summary>
        /// Writes or reads the parameters in one of two layouts chosen by nVersion; bStore picks
        /// the direction and only the matching stream is used. The reader must be given the same
        /// nVersion that was used to write.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DataTextOut(StreamWriter sw, StreamReader rw, int nVersion, bool bStore)
		{
            if (bStore)     // 以文本形式保存数据
            {
                // Version 7 and later put each group on one comma-separated line, separated by
                // pairs of double.MinValue lines, and also save the standard parallels and the
                // encryption fields.
                if (nVersion >= 7)        // 这个版本的文件以逗号分割数字
                {
                    sw.WriteLine("");
                    // Eleven fields in this order: Rc, Ac, Add, Lo, Bo, NF, EF, EC, NC, FN, FE. FN
                    // precedes FE here and the reader takes them at indices 9 and 10, so any
                    // change to this order must be repeated in the reading code.
                    sw.WriteLine(m_dRc.ToString() + "," + m_dAc.ToString() + "," + Add.ToString() + "," + m_dLo.ToString() + "," + m_dBo.ToString() + ","
                        + m_dNF.ToString() + "," + m_dEF.ToString() + ","
                        + m_dEC.ToString() + "," + m_dNC.ToString() + "," + m_dFN.ToString() + "," + m_dFE.ToString());
                    sw.WriteLine(double.MinValue);
                    sw.WriteLine(double.MinValue);
                    // Second group of eleven fields (Bf, Lf, Bc, Lc, Bp, Li, Ko, Kc, Kp, W, PH),
                    // read back by index 0 to 10 after the reader skips two separator lines.
                    sw.WriteLine(m_dBf.ToString() + "," + m_dLf.ToString() + "," + m_dBc.ToString() + ","
                        + m_dLc.ToString() + "," + m_dBp.ToString() + "," + m_dLi.ToString() + ","
                        + m_dKo.ToString() + "," + m_dKc.ToString() + "," + m_dKp.ToString() + ","
                        + m_nW.ToString() + "," + m_dPH.ToString());
                    sw.WriteLine(double.MinValue);
                    sw.WriteLine(double.MinValue);
                    // Last group of four fields: the two standard parallels, then IsEncrypted and
                    // EncryptionPWD, read back at indices 0 to 3.
                    sw.WriteLine(m_dB1.ToString() + "," + m_dB2.ToString() + "," + IsEncrypted.ToString() + "," + EncryptionPWD.ToString());
                    // The record ends with an empty line; the version 7 reader does not consume
                    // it.
                    sw.WriteLine();
                }
                else
                {
                    // Older layout: one value per line in the same field order, with the same
                    // double.MinValue separator pair between the two groups.
                    sw.WriteLine("");
                    sw.WriteLine(String.Format("{0}", m_dRc));
                    sw.WriteLine(String.Format("{0}", m_dAc));
                    sw.WriteLine(String.Format("{0}", Add));
                    sw.WriteLine(String.Format("{0}", m_dLo));
                    sw.WriteLine(String.Format("{0}", m_dBo));
                    sw.WriteLine(String.Format("{0}", m_dNF));
                    sw.WriteLine(String.Format("{0}", m_dEF));
                    sw.WriteLine(String.Format("{0}", m_dEC));
                    sw.WriteLine(String.Format("{0}", m_dNC));
                    sw.WriteLine(String.Format("{0}", m_dFN));
                    sw.WriteLine(String.Format("{0}", m_dFE));
                    sw.WriteLine(double.MinValue.ToString());
                    sw.WriteLine(double.MinValue.ToString());
                    sw.WriteLine(String.Format("{0}", m_dBf));
                    sw.WriteLine(String.Format("{0}", m_dLf));
                    sw.WriteLine(String.Format("{0}", m_dBc));
                    sw.WriteLine(String.Format("{0}", m_dLc));
                    sw.WriteLine(String.Format("{0}", m_dBp));
                    sw.WriteLine(String.Format("{0}", m_dLi));
                    sw.WriteLine(String.Format("{0}", m_dKo));
                    sw.WriteLine(String.Format("{0}", m_dKc));
                    sw.WriteLine(String.Format("{0}", m_dKp));
                    sw.WriteLine(String.Format("{0}", m_nW));
                    sw.WriteLine(String.Format("{0}", m_dPH));
                    // Flush runs before the optional version 2 tail, so the lines written so far
                    // reach the stream even when nVersion is below 2.
                    sw.Flush();

                    // Versions 2 to 6 append the standard parallels after another separator pair;
                    // version 1 files end with m_dPH.
                    if (nVersion >= 2)
                    {
                        sw.WriteLine(double.MinValue.ToString());
                        sw.WriteLine(double.MinValue.ToString());
                        sw.WriteLine(String.Format("{0}", m_dB1));
                        sw.WriteLine(String.Format("{0}", m_dB2));
                        // The empty line after B2 closes the version 2 to 6 record.
                        sw.WriteLine("");
                    }
                }

            }
            else
            {
                // Reading always skips the leading empty line and then parses the next line as the
                // comma-separated first group, whatever nVersion is.
                string szLine, szLines = rw.ReadLine();       // Skip One Lines
                szLine = szLines = rw.ReadLine();
                Global.GetWord(szLine, 0, ",", ref szLines);
                m_dRc = Global.ToDouble(szLines);
                Global.GetWord(szLine, 1, ",", ref szLines);
                m_dAc = Global.ToDouble(szLines);
                Global.GetWord(szLine, 2, ",", ref szLines);
                // Add goes through its property and is parsed as an integer, so it fills m_nAdd.
                Add = Global.ToInt(szLines);
                Global.GetWord(szLine, 3, ",", ref szLines);
                m_dLo = Global.ToDouble(szLines);
                Global.GetWord(szLine, 4, ",", ref szLines);
                m_dBo = Global.ToDouble(szLines);
                Global.GetWord(szLine, 5, ",", ref szLines);
                m_dNF = Global.ToDouble(szLines);
                Global.GetWord(szLine, 6, ",", ref szLines);
                m_dEF = Global.ToDouble(szLines);
                Global.GetWord(szLine, 7, ",", ref szLines);
                m_dEC = Global.ToDouble(szLines);
                Global.GetWord(szLine, 8, ",", ref szLines);
                m_dNC  = Global.ToDouble(szLines);
                Global.GetWord(szLine, 9, ",", ref szLines);
                // Index 9 is the false northing and index 10 the false easting, the same order the
                // writer uses.
                m_dFN = Global.ToDouble(szLines);
                Global.GetWord(szLine, 10, ",", ref szLines);
                m_dFE = Global.ToDouble(szLines);
                // For version 7 and later the second group and the final four-field line follow on
                // single lines; otherwise the second group is read one value per line.
                if (nVersion >= 7)
                {
                    // These two reads skip the double.MinValue separator pair; without them the
                    // parser would read a separator line as the parameter line.
                    szLines = rw.ReadLine();       // Skip One Lines
                    szLines = rw.ReadLine();

                    szLine = szLines = rw.ReadLine();
                    Global.GetWord(szLine, 0, ",", ref szLines);
                    m_dBf = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 1, ",", ref szLines);
                    m_dLf = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 2, ",", ref szLines);
                    m_dBc = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 3, ",", ref szLines);
                    m_dLc = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 4, ",", ref szLines);
                    m_dBp = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 5, ",", ref szLines);
                    m_dLi = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 6, ",", ref szLines);
                    m_dKo = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 7, ",", ref szLines);
                    m_dKc = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 8, ",", ref szLines);
                    m_dKp = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 9, ",", ref szLines);
                    m_nW = Global.ToInt(szLines);
                    Global.GetWord(szLine, 10, ",", ref szLines);
                    m_dPH = Global.ToDouble(szLines);

                    // A second separator pair precedes the line holding the standard parallels and
                    // the encryption fields.
                    szLines = rw.ReadLine();
                    szLines = rw.ReadLine();
                    szLine = szLines = rw.ReadLine();
                    Global.GetWord(szLine, 0, ",", ref szLines);
                    m_dB1 = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 1, ",", ref szLines);
                    m_dB2 = Global.ToDouble(szLines);
                    Global.GetWord(szLine, 2, ",", ref szLines);
                    // IsEncrypted is restored from the file, but the decoding itself is left to
                    // the caller, which would call Decrypt with EncryptionPWD.
                    IsEncrypted = Global.ToInt(szLines);
                    Global.GetWord(szLine, 3, ",", ref szLines);
                    EncryptionPWD = Global.ToDouble(szLines);
                }
                else
                {
                    // This branch reads up to m_dPH and stops, so m_dB1, m_dB2, IsEncrypted and
                    // EncryptionPWD keep their previous values, even for files that contain the
                    // version 2 tail.
                    szLines = rw.ReadLine();       // Skip One Lines
                    szLines = rw.ReadLine();

                    // Each ReadLine supplies exactly one value, in the writer's order Bf, Lf, Bc,
                    // Lc, Bp, Li, Ko, Kc, Kp, W, PH.
                    szLines = rw.ReadLine();
                    m_dBf = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dLf = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dBc = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dLc = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dBp = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dLi = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dKo = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dKc = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_dKp = Global.ToDouble(szLines);
                    szLines = rw.ReadLine();
                    m_nW = Global.ToInt(szLines);
                    szLines = rw.ReadLine();
                    m_dPH = Global.ToDouble(szLines);
                }
            }
        }

		/// <summary>
		/// Transforms twenty doubles with x → (x + pwd) × pwd; m_dB1, m_dB2, m_nW, m_nAdd, the bool
		/// flags and the encryption fields are not touched. For example, m_dKo = 1 with pwd = 2
		/// becomes 6.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Encrypt(double pwd)
        {
            m_dRc = (m_dRc + pwd) * pwd;
            m_dAc = (m_dAc + pwd) * pwd;
            m_dLo = (m_dLo + pwd) * pwd;
            m_dBo = (m_dBo + pwd) * pwd;
            m_dNF = (m_dNF + pwd) * pwd;
            m_dEF = (m_dEF + pwd) * pwd;
            m_dEC = (m_dEC + pwd) * pwd;
            m_dNC = (m_dNC + pwd) * pwd;
            m_dFE = (m_dFE + pwd) * pwd;
            m_dFN = (m_dFN + pwd) * pwd;
            m_dBf = (m_dBf + pwd) * pwd;
            m_dLf = (m_dLf + pwd) * pwd;
            m_dBc = (m_dBc + pwd) * pwd;
            m_dLc = (m_dLc + pwd) * pwd;
            m_dBp = (m_dBp + pwd) * pwd;
            m_dLi = (m_dLi + pwd) * pwd;
            m_dKo = (m_dKo + pwd) * pwd;
            m_dKc = (m_dKc + pwd) * pwd;
            m_dKp = (m_dKp + pwd) * pwd;
            m_dPH = (m_dPH + pwd) * pwd;
        }

        /// <summary>
        /// Reverses Encrypt on the same twenty doubles with x / pwd − pwd; continuing the example,
        /// 6 / 2 − 2 = 1. Calling it on data that was never encrypted, or with a different pwd,
        /// produces meaningless values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Decrypt(double pwd)
        {
            m_dRc = m_dRc / pwd - pwd;
            m_dAc = m_dAc / pwd - pwd;
            m_dLo = m_dLo / pwd - pwd;
            m_dBo = m_dBo / pwd - pwd;
            m_dNF = m_dNF / pwd - pwd;
            m_dEF = m_dEF / pwd - pwd;
            m_dEC = m_dEC / pwd - pwd;
            m_dNC = m_dNC / pwd - pwd;
            m_dFE = m_dFE / pwd - pwd;
            m_dFN = m_dFN / pwd - pwd;
            m_dBf = m_dBf / pwd - pwd;
            m_dLf = m_dLf / pwd - pwd;
            m_dBc = m_dBc / pwd - pwd;
            m_dLc = m_dLc / pwd - pwd;
            m_dBp = m_dBp / pwd - pwd;
            m_dLi = m_dLi / pwd - pwd;
            m_dKo = m_dKo / pwd - pwd;
            m_dKc = m_dKc / pwd - pwd;
            m_dKp = m_dKp / pwd - pwd;
            m_dPH = m_dPH / pwd - pwd;
        }

        public double RadiusCenter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dRc; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dRc = value; }
        }

        public double AxisCoefficient  
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dAc; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dAc = value; }
        }

        public double Longitude      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dLo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dLo = value; }
        }

        /// <summary>
        /// The setter reads a degree number and stores radians, so "120" becomes 120 × Saint.PI /
        /// 180; the getter returns an empty string, so the value cannot be read back through this
        /// property.
        /// </summary>
        public string LongitudeText      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dLo = Saint.PI / 180.0 * Global.ToDouble(value); }
        }

        public double Bearing      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dBo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBo = value; }
        }

        /// <summary>
        /// Same degree-to-radian conversion as LongitudeText, applied to m_dBo.
        /// </summary>
        public string BearingText      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBo = Saint.PI / 180.0 * Global.ToDouble(value); }
        }

        public double NorthFalse      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dNF; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dNF = value; }
        }

        public double EastFalse      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dEF; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dEF = value; }
        }

        public double EastConstant      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dEC; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dEC = value; }
        }

        public double NorthConstant      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dNC; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dNC = value; }
        }

        public double FalseEast      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dFE; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dFE = value; }
        }

        public double FalseNorth      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dFN; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dFN = value; }
        }

        public double Bound1      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dB1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dB1 = value; }
        }

        /// <summary>
        /// Stores the first standard parallel in radians from a degree string; the getter returns
        /// an empty string.
        /// </summary>
        public string Bound1Text
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dB1 = Saint.PI / 180.0 * Global.ToDouble(value); }
        }

        public double Bound2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dB2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dB2 = value; }
        }

        /// <summary>
        /// Stores the second standard parallel in radians from a degree string; the getter returns
        /// an empty string.
        /// </summary>
        public string Bound2Text
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dB2 = Saint.PI / 180.0 * Global.ToDouble(value); }
        }

        public double BaseFactor      
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dBf; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBf = value; }
        }

        public double LatitudeFactor          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dLf; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dLf = value; }
        }

        public double BaseConstant          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dBc; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBc = value; }
        }

        /// <summary>
        /// Stores m_dBc in radians from a degree string; the getter returns an empty string.
        /// </summary>
        public string BaseConstantText      // added 20090924
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return ""; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBc = Saint.PI / 180.0 * Global.ToDouble(value); }
        }

        public double LatitudeConstant          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dLc; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dLc = value; }
        }

        public double BasePoint          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dBp; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dBp = value; }
        }

        public double LatitudeInterval          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dLi; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dLi = value; }
        }

        public double Coefficient          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dKo; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dKo = value; }
        }

        public double CoefficientC          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dKc; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dKc = value; }
        }

        public double CoefficientP          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dKp; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dKp = value; }
        }

        /// <summary>
        /// Exposes m_nW, whose sign convention is described on the field; it is saved, compared and
        /// cloned but not changed by Encrypt.
        /// </summary>
        public int Width          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_nW; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_nW = value; }
        }

        public double ProjectionHeight          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_dPH; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_dPH = value; }
        }

        // 加 50万 设置
        public int Add
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_nAdd; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_nAdd = value; }
        }

        /// <summary>
        /// The three bool flags are copied by Clone but are not written by DataTextOut and not
        /// compared by == or !=, so they are lost across a save and load.
        /// </summary>
        public bool bAdd          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_bAdd; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_bAdd = value; }
        }

        public bool North         
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_bNorth; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_bNorth = value; }
        }

        //  这个参数是用来决定 Gauss 投影的计算公式的
        public bool Eath          
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_bEath; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { m_bEath = value; }
        }

        /// <summary>
        /// Copies all private parameters, including the bool flags, m_nAdd and the encryption
        /// fields, onto an all-zero struct. The public file settings (MeridianType, ZoneNumber,
        /// StandardFactor and the rest) are not copied, so the clone has them at zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public QUADATIAProjPars Clone()
        {
            QUADATIAProjPars projPars = new QUADATIAProjPars();
            projPars.m_dRc = this.m_dRc;
            projPars.m_dAc = this.m_dAc;
            projPars.m_dLo = this.m_dLo;
            projPars.m_dBo = this.m_dBo;
            projPars.m_dNF = this.m_dNF;
            projPars.m_dEF = this.m_dEF;
            projPars.m_dEC = this.m_dEC;
            projPars.m_dFN = this.m_dFN;
            projPars.m_dNC = this.m_dNC;
            projPars.m_dFE = this.m_dFE;
            projPars.m_dBf = this.m_dBf;
            projPars.m_dLf = this.m_dLf;
            projPars.m_dBc = this.m_dBc;
            projPars.m_dLc = this.m_dLc;
            projPars.m_dBp = this.m_dBp;
            projPars.m_dLi = this.m_dLi;
            projPars.m_dKo = this.m_dKo;
            projPars.m_dKc = this.m_dKc;
            projPars.m_dKp = this.m_dKp;
            projPars.m_dPH = this.m_dPH;
            projPars.m_nW = this.m_nW;
            projPars.m_bAdd = this.m_bAdd;
            projPars.m_bNorth = this.m_bNorth;
            projPars.m_bEath = this.m_bEath;
            projPars.m_dB1 = this.m_dB1;
            projPars.m_dB2 = this.m_dB2;
            projPars.m_nAdd = this.m_nAdd;
            projPars.IsEncrypted = this.IsEncrypted;
            projPars.EncryptionPWD = this.EncryptionPWD;
            return projPars;
        }

        /// <summary>
        /// Only model 0 yields text, a fixed block about the Bonne projection; models 1, 2 and any
        /// other value return an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetString(int nModel)
        {
            string res = "";
            switch (nModel)
            {
                case 0:
                    res += "  Bonne\n";
                    res += "this program If not have the projection system\n";
                    res += "because use to anyway Bonne make calculation\n";
                    res += "equivalent projection\n\n";
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
            return res;
        }

		/// <summary>
		/// Exact comparison of the twenty-three projection parameters, with the same NaN and
		/// rounding behaviour as for the eight-parameter struct. m_nAdd, the bool flags, the
		/// encryption fields and the public file settings do not affect the result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool operator ==(QUADATIAProjPars par1, QUADATIAProjPars par2)
        {
		    if (par1.m_dRc ==par2.m_dRc &&
			    par1.m_dAc == par2.m_dAc &&
			    par1.m_dLo == par2.m_dLo &&
			    par1.m_dBo == par2.m_dBo &&
			    par1.m_dNF == par2.m_dNF &&
			    par1.m_dEF == par2.m_dEF &&
			    par1.m_dEC == par2.m_dEC &&
			    par1.m_dNC == par2.m_dNC &&
                par1.m_dFN == par2.m_dFN &&
                par1.m_dFE == par2.m_dFE &&
			    par1.m_dB1 == par2.m_dB1 &&
			    par1.m_dB2 == par2.m_dB2 &&
			    par1.m_dBf == par2.m_dBf &&
			    par1.m_dLf == par2.m_dLf &&
			    par1.m_dBc == par2.m_dBc &&
			    par1.m_dLc == par2.m_dLc &&
			    par1.m_dBp == par2.m_dBp &&
			    par1.m_dLi == par2.m_dLi &&
			    par1.m_dKo == par2.m_dKo &&
			    par1.m_dKc == par2.m_dKc &&
			    par1.m_dKp == par2.m_dKp &&
			    par1.m_nW  == par2.m_nW  &&
			    par1.m_dPH == par2.m_dPH)
				return true;
		    else
				return false;
        }

        /// <summary>
        /// Checks the same twenty-three fields as ==; it returns true as soon as one of them
        /// differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool operator !=(QUADATIAProjPars par1, QUADATIAProjPars par2)
        {
		    if (par1.m_dRc !=par2.m_dRc ||
			    par1.m_dAc != par2.m_dAc ||
			    par1.m_dLo != par2.m_dLo ||
			    par1.m_dBo != par2.m_dBo ||
			    par1.m_dNF != par2.m_dNF ||
			    par1.m_dEF != par2.m_dEF ||
			    par1.m_dEC != par2.m_dEC ||
			    par1.m_dNC != par2.m_dNC ||
                par1.m_dFN != par2.m_dFN ||
                par1.m_dFE != par2.m_dFE ||
			    par1.m_dB1 != par2.m_dB1 ||
			    par1.m_dB2 != par2.m_dB2 ||
			    par1.m_dBf != par2.m_dBf ||
			    par1.m_dLf != par2.m_dLf ||
			    par1.m_dBc != par2.m_dBc ||
			    par1.m_dLc != par2.m_dLc ||
			    par1.m_dBp != par2.m_dBp ||
			    par1.m_dLi != par2.m_dLi ||
			    par1.m_dKo != par2.m_dKo ||
			    par1.m_dKc != par2.m_dKc ||
			    par1.m_dKp != par2.m_dKp ||
			    par1.m_nW  != par2.m_nW  ||
			    par1.m_dPH != par2.m_dPH)
				return true;
		    else
				return false;
        }
        #endregion
    }
}
