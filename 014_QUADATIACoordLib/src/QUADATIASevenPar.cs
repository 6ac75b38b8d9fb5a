/*
 * Holds a seven-parameter datum transformation (three origin values, three shifts, three rotations
 * and a scale) with its encryption state. It also carries extra correction terms, ellipsoid
 * indices, and the source and destination ellipsoid axes that UpdateUVW copies in. DataTextOut
 * writes or reads one text block whose layout depends on nVersion: version 2, versions up to 3,
 * and 4 and above differ in how the header is found, how the password line is written and parsed,
 * and whether a trailing line is consumed. Encrypt and Decrypt transform the ten core values in
 * place with one arithmetic operation chosen from the password, and undo each other only with the
 * same password. Clone, the equality operators and the two GetString methods work on the core
 * values.
 */
using System;
using System.IO;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 七参数
    /// </summary>
    public struct QUADATIASevenPar
    {
        /// <summary>
        /// Backing fields for the ten core parameters: x0..z0 behind Origin*, dx..dz behind Shift*,
        /// wx..wz behind Rotation* and k behind Scale. These ten are exactly the values Encrypt and
        /// Decrypt alter.
        /// </summary>
        private double x0;
        private double y0;
        private double z0;
        private double dx;
        private double dy;
        private double dz;
        private double wx;
        private double wy;
        private double wz;
        private double k;
        /// <summary>
        /// Set to 1 by Encrypt. It is written, read, cloned and compared, but Decrypt leaves it
        /// unchanged.
        /// </summary>
        public int IsEncrypted;
        /// <summary>
        /// Holds the password given to Encrypt. Decrypt proceeds only when its argument equals this
        /// value exactly.
        /// </summary>
        public double EncryptionPWD;

        // 外扩改正量
        public double RowDeltaSpec;
        /// <summary>
        /// None of these correction terms is touched by DataTextOut, Encrypt, Decrypt, GetString or
        /// the equality operators; only a copy of the struct carries them along.
        /// </summary>
        public double RowDeltaConst;
        public double RowDeltaCorss;
        public double RowDeltaExpand;
        public double RowDeltaExpand2;
        public double RowDeltaLeaveRow;
        public double RowDeltaArea;
        public double RowDeltaGrid;
        public double RowDeltaStationCalc;
        public double RowDeltaBalance;

        /// <summary>
        /// No member of this struct reads or writes these indices.
        /// </summary>
        public int nSourceEllip;
        public int nDestEllip;
        // 源、目标椭球长半轴与扁率（Molodensky 模型用）
        internal double sa, sf, da, df;

        /// <summary>
        /// 取参数文件的源椭球与地方椭球
        /// </summary>
        public void UpdateUVW(QUADATIADatumPar par)
        {
            // Copies the source axis and flattening into sa and sf, and the local ones into da and
            // df. Because this is a method on a struct, it changes only the value it is called on;
            // calling it on a copy leaves the original as it was.
            sa = par.SEAxis; sf = par.SEOblate;
            da = par.LEAxis; df = par.LEOblate;
        }

        public double OriginX
        {
            set
            {
                x0 = value;
            }
            get
            {
                return x0;
            }
        }
        /// <summary>
        /// Y平移
        /// </summary>
        public double OriginY
        {
            set
            {
                y0 = value;
            }
            get
            {
                return y0;
            }
        }
        /// <summary>
        /// Z平移
        /// </summary>
        public double OriginZ
        {
            set
            {
                z0 = value;
            }
            get
            {
                return z0;
            }
        }
        /// <summary>
        /// X方向旋转
        /// </summary>
        public double ShiftX
        {
            set
            {
                dx = value;
            }
            get
            {
                return dx;
            }
        }
        /// <summary>
        /// Y方向旋转
        /// </summary>
        public double ShiftY
        {
            set
            {
                dy = value;
            }
            get
            {
                return dy;
            }
        }
        /// <summary>
        /// Z方向旋转
        /// </summary>
        public double ShiftZ
        {
            set
            {
                dz = value;
            }
            get
            {
                return dz;
            }
        }
        /// <summary>
        /// X方向尺度
        /// </summary>
        public double RotationX
        {
            set
            {
                wx = value;
            }
            get
            {
                return wx;
            }
        }

        /// <summary>
        /// X方向尺度系统误差(线性)
        /// </summary>
        public double RotationXSin
        {
            // Reads and writes the same field wx as RotationX, so setting either one changes both.
            set
            {
                wx = value;
            }
            get
            {
                return wx;
            }
        }
        /// <summary>
        /// Y方向尺度
        /// </summary>
        public double RotationY
        {
            set
            {
                wy = value;
            }
            get
            {
                return wy;
            }
        }

        /// <summary>
        /// Y方向尺度系统误差(线性)
        /// </summary>
        public double RotationYSin
        {
            // Shares wy with RotationY.
            set
            {
                wy = value;
            }
            get
            {
                return wy;
            }
        }
        /// <summary>
        /// Z方向尺度
        /// </summary>
        public double RotationZ
        {
            set
            {
                wz = value;
            }
            get
            {
                return wz;
            }
        }

        /// <summary>
        /// Z方向尺度系统误差(线性)
        /// </summary>
        public double RotationZSin
        {
            // Shares wz with RotationZ.
            set
            {
                wz = value;
            }
            get
            {
                return wz;
            }
        }
        #region 尺度比例因子
        /// <summary>
        /// 尺度比例因子
        /// </summary>
        public double Scale
        {
            set
            {
                k = value;
            }
            get
            {
                return k;
            }
        }
        #endregion

        #region 存取
        public void DataTextOut(System.IO.StreamWriter sw,StreamReader rw, int nVersion, bool bStore)
        {
            // Version 2 is matched first. The nVersion <= 3 branch below therefore handles every
            // other version up to 3, including 0, 1 and negatives, and only 4 and above reach the
            // last branch.
            if (nVersion == 2)
            {
                if (bStore == true)
                {
                    // Every store branch writes an empty line, the header, then twelve key=value
                    // lines in a fixed order: X0, Y0, Z0, DX, DY, DZ, WX, WY, WZ, IsEncrypted,
                    // EncryptionPWD, k.
                    sw.WriteLine();
                    sw.WriteLine("WGHJS");
                    string str;
                    str = "X0=" + x0.ToString();
                    sw.WriteLine(str);
                    str = "Y0=" + y0.ToString();
                    sw.WriteLine(str);
                    str = "Z0=" + z0.ToString();
                    sw.WriteLine(str);
                    str = "DX=" + dx.ToString();
                    sw.WriteLine(str);
                    str = "DY=" + dy.ToString();
                    sw.WriteLine(str);
                    str = "DZ=" + dz.ToString();
                    sw.WriteLine(str);
                    str = "WX=" + wx.ToString();
                    sw.WriteLine(str);
                    str = "WY=" + wy.ToString();
                    sw.WriteLine(str);
                    str = "WZ=" + wz.ToString();
                    sw.WriteLine(str);
                    str = "IsEncrypted=" + IsEncrypted.ToString();
                    sw.WriteLine(str);
                    // Below version 4 the password line has nothing after the equals sign, so the
                    // stored password value is not kept. The matching loaders turn that empty text
                    // into 0.
                    str = "EncryptionPWD=" + "";
                    sw.WriteLine(str);
                    str = "k=" + k.ToString();
                    sw.WriteLine(str);
                }
                else
                {
                    String szTemp;

                    string fileCode = rw.ReadLine();
                    // Skips empty lines before the header, so this loader accepts the empty line
                    // the store path writes first. If the stream ends while skipping, it returns
                    // with the struct unchanged. A null first line does not enter the loop and
                    // fails the header test instead.
                    while (fileCode == "")
                    {
                        fileCode = rw.ReadLine();
                        if (fileCode == null) return;
                    }
                    if (fileCode != "WGHJS") throw new QUADATIAException("七参数文件头错", 0);

                    // Each Substring count is the length of its key: 3 for the "X0=" style keys,
                    // 12 for "IsEncrypted=", 14 for "EncryptionPWD=" and 2 for "k=". Values go
                    // through the properties in the same order the store path wrote them, so a
                    // swapped line would land in the wrong parameter.
                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(12);
                    IsEncrypted = Convert.ToInt32(szTemp);

                    szTemp = rw.ReadLine().Substring(14);

                    EncryptionPWD = szTemp == "" ? 0 : Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(2);
                    this.Scale = Convert.ToDouble(szTemp);
                }
            }
            else if (nVersion <= 3)
            {
                if (bStore == true)
                {
                    sw.WriteLine();
                    sw.WriteLine("WGHJS");
                    string str;
                    str = "X0=" + x0.ToString();
                    sw.WriteLine(str);
                    str = "Y0=" + y0.ToString();
                    sw.WriteLine(str);
                    str = "Z0=" + z0.ToString();
                    sw.WriteLine(str);
                    str = "DX=" + dx.ToString();
                    sw.WriteLine(str);
                    str = "DY=" + dy.ToString();
                    sw.WriteLine(str);
                    str = "DZ=" + dz.ToString();
                    sw.WriteLine(str);
                    str = "WX=" + wx.ToString();
                    sw.WriteLine(str);
                    str = "WY=" + wy.ToString();
                    sw.WriteLine(str);
                    str = "WZ=" + wz.ToString();
                    sw.WriteLine(str);
                    str = "IsEncrypted=" + IsEncrypted.ToString();
                    sw.WriteLine(str);
                    str = "EncryptionPWD=" + "";//为了可以读不同版本的作如
                    sw.WriteLine(str);
                    str = "k=" + k.ToString();
                    sw.WriteLine(str);
                }
                else
                {
                    String szTemp;

                    string fileCode = rw.ReadLine();
                    // Unlike the version-2 loader, this one expects the header on the very first
                    // line it reads and does not skip empty lines.
                    if (fileCode != "WGHJS") throw (new QUADATIAException("七参数文件头错"));

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(12);
                    IsEncrypted = Convert.ToInt32(szTemp);

                    szTemp = rw.ReadLine().Substring(14);

                    EncryptionPWD = szTemp == "" ? 0 : Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(2);
                    this.Scale = Convert.ToDouble(szTemp);
                    // Consumes one more line after k.
                    rw.ReadLine();
                }
            }
            else if (nVersion >= 4)
            {
                if (bStore == true)
                {
                    sw.WriteLine();
                    sw.WriteLine("WGHJS");
                    string str;
                    str = "X0=" + x0.ToString();
                    sw.WriteLine(str);
                    str = "Y0=" + y0.ToString();
                    sw.WriteLine(str);
                    str = "Z0=" + z0.ToString();
                    sw.WriteLine(str);
                    str = "DX=" + dx.ToString();
                    sw.WriteLine(str);
                    str = "DY=" + dy.ToString();
                    sw.WriteLine(str);
                    str = "DZ=" + dz.ToString();
                    sw.WriteLine(str);
                    str = "WX=" + wx.ToString();
                    sw.WriteLine(str);
                    str = "WY=" + wy.ToString();
                    sw.WriteLine(str);
                    str = "WZ=" + wz.ToString();
                    sw.WriteLine(str);
                    str = "IsEncrypted=" + IsEncrypted.ToString();
                    sw.WriteLine(str);
                    // From version 4 on, the actual password value is written.
                    str = "EncryptionPWD=" + EncryptionPWD.ToString();
                    sw.WriteLine(str);
                    str = "k=" + k.ToString();
                    sw.WriteLine(str);
                }
                else
                {
                    String szTemp;

                    string fileCode = rw.ReadLine();
                    if (fileCode != "WGHJS") throw (new QUADATIAException("七参数文件头错"));

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.OriginZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.ShiftZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationX = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationY = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.RotationZ = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(12);
                    IsEncrypted = Convert.ToInt32(szTemp);

                    szTemp = rw.ReadLine().Substring(14);

                    EncryptionPWD = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(2);
                    this.Scale = Convert.ToDouble(szTemp);
                    // Consumes one line after k, as the version-3 loader does.
                    rw.ReadLine();
                }
            }
        }
        #endregion

        /// <summary>
        /// Stores pwd and marks the struct encrypted, then applies one operation to all ten core
        /// values. The operation is chosen from the integer part of |pwd| % 1000, taken mod 4: 0
        /// multiplies, 1 divides, 2 subtracts and 3 adds. Example: pwd 1234.5 gives 234.5,
        /// truncated to 234, and 234 % 4 = 2, so 1234.5 is subtracted from each value. Correction
        /// terms, ellipsoid fields and sa/sf/da/df are left alone.
        /// </summary>
        public void Encrypt( double pwd)
        {
            EncryptionPWD = pwd;
            IsEncrypted = 1;


            // Math.Abs keeps value between 0 and 999 for negative passwords too, so for any finite
            // pwd value % 4 is 0 to 3 and exactly one branch runs. A pwd of 0 takes the multiply
            // branch and sets all ten values to 0.
            int value = (int)(Math.Abs(pwd) % 1000);
            if (0 == value % 4)
            {
                this.OriginX = this.OriginX * pwd;
                this.OriginY = this.OriginY * pwd;
                this.OriginZ = this.OriginZ * pwd;
                this.ShiftX = this.ShiftX * pwd;
                this.ShiftY = this.ShiftY * pwd;
                this.ShiftZ = this.ShiftZ * pwd;
                this.RotationX = this.RotationX * pwd;
                this.RotationY = this.RotationY * pwd;
                this.RotationZ = this.RotationZ * pwd;
                this.Scale = this.Scale * pwd;
            }
            else if (1 == value % 4)
            {
                this.OriginX = this.OriginX / pwd;
                this.OriginY = this.OriginY / pwd;
                this.OriginZ = this.OriginZ / pwd;
                this.ShiftX = this.ShiftX / pwd;
                this.ShiftY = this.ShiftY / pwd;
                this.ShiftZ = this.ShiftZ / pwd;
                this.RotationX = this.RotationX / pwd;
                this.RotationY = this.RotationY / pwd;
                this.RotationZ = this.RotationZ / pwd;
                this.Scale = this.Scale / pwd;
            }
            else if (2 == value % 4)
            {
                this.OriginX = this.OriginX - pwd;
                this.OriginY = this.OriginY - pwd;
                this.OriginZ = this.OriginZ - pwd;
                this.ShiftX = this.ShiftX - pwd;
                this.ShiftY = this.ShiftY - pwd;
                this.ShiftZ = this.ShiftZ - pwd;
                this.RotationX = this.RotationX - pwd;
                this.RotationY = this.RotationY - pwd;
                this.RotationZ = this.RotationZ - pwd;
                this.Scale = this.Scale - pwd;
            }
            else if (3 == value % 4)
            {
                this.OriginX = this.OriginX + pwd;
                this.OriginY = this.OriginY + pwd;
                this.OriginZ = this.OriginZ + pwd;
                this.ShiftX = this.ShiftX + pwd;
                this.ShiftY = this.ShiftY + pwd;
                this.ShiftZ = this.ShiftZ + pwd;
                this.RotationX = this.RotationX + pwd;
                this.RotationY = this.RotationY + pwd;
                this.RotationZ = this.RotationZ + pwd;
                this.Scale = this.Scale + pwd;
            }
        }
        /// <summary>
        /// Applies the inverse of Encrypt's operation for the same mod-4 case: divide for 0,
        /// multiply for 1, add for 2, subtract for 3. Continuing the example, pwd 1234.5 again
        /// gives case 2, so 1234.5 is added back to each value. IsEncrypted and EncryptionPWD keep
        /// their values.
        /// </summary>
        public void Decrypt( double pwd)
        {
            // The argument must equal EncryptionPWD exactly as a double. Any other value throws
            // QUADATIAException before any parameter is touched.
            if (pwd == EncryptionPWD)
            {
                int value = (int)(Math.Abs(pwd) % 1000);
                if (0 == value % 4)
                {
                    this.OriginX = this.OriginX / pwd;
                    this.OriginY = this.OriginY / pwd;
                    this.OriginZ = this.OriginZ / pwd;
                    this.ShiftX = this.ShiftX / pwd;
                    this.ShiftY = this.ShiftY / pwd;
                    this.ShiftZ = this.ShiftZ / pwd;
                    this.RotationX = this.RotationX / pwd;
                    this.RotationY = this.RotationY / pwd;
                    this.RotationZ = this.RotationZ / pwd;
                    this.Scale = this.Scale / pwd;
                }
                else if (1 == value % 4)
                {
                    this.OriginX = this.OriginX * pwd;
                    this.OriginY = this.OriginY * pwd;
                    this.OriginZ = this.OriginZ * pwd;
                    this.ShiftX = this.ShiftX * pwd;
                    this.ShiftY = this.ShiftY * pwd;
                    this.ShiftZ = this.ShiftZ * pwd;
                    this.RotationX = this.RotationX * pwd;
                    this.RotationY = this.RotationY * pwd;
                    this.RotationZ = this.RotationZ * pwd;
                    this.Scale = this.Scale * pwd;
                }
                else if (2 == value % 4)
                {
                    this.OriginX = this.OriginX + pwd;
                    this.OriginY = this.OriginY + pwd;
                    this.OriginZ = this.OriginZ + pwd;
                    this.ShiftX = this.ShiftX + pwd;
                    this.ShiftY = this.ShiftY + pwd;
                    this.ShiftZ = this.ShiftZ + pwd;
                    this.RotationX = this.RotationX + pwd;
                    this.RotationY = this.RotationY + pwd;
                    this.RotationZ = this.RotationZ + pwd;
                    this.Scale = this.Scale + pwd;
                }
                else if (3 == value % 4)
                {
                    this.OriginX = this.OriginX - pwd;
                    this.OriginY = this.OriginY - pwd;
                    this.OriginZ = this.OriginZ - pwd;
                    this.ShiftX = this.ShiftX - pwd;
                    this.ShiftY = this.ShiftY - pwd;
                    this.ShiftZ = this.ShiftZ - pwd;
                    this.RotationX = this.RotationX - pwd;
                    this.RotationY = this.RotationY - pwd;
                    this.RotationZ = this.RotationZ - pwd;
                    this.Scale = this.Scale - pwd;
                }
            }
            else
            {
                QUADATIAException ex = new QUADATIAException();
                ex.ErrMsg = "解密密码不正确!";
                throw (ex);
            }

        }
        #region 非抽象函数//EVALUATION
        public QUADATIASevenPar Clone()
        {
            // MemberwiseClone copies every field, including correction terms, ellipsoid indices
            // and axes. The assignments after it write the same core values again.
            QUADATIASevenPar retval = (QUADATIASevenPar)this.MemberwiseClone();
            retval.OriginX = this.OriginX;
            retval.OriginY = this.OriginY;
            retval.OriginZ = this.OriginZ;
            retval.ShiftX = this.ShiftX;
            retval.ShiftY = this.ShiftY;
            retval.ShiftZ = this.ShiftZ;
            retval.RotationX = this.RotationX;
            retval.RotationY = this.RotationY;
            retval.RotationZ = this.RotationZ;
            retval.EncryptionPWD = this.EncryptionPWD;
            retval.IsEncrypted = this.IsEncrypted;

            retval.Scale = this.Scale;
            return retval;
        }

        /// <summary>
        /// Compares the ten core values plus IsEncrypted and EncryptionPWD with exact double
        /// equality. Correction terms, ellipsoid indices and axes are ignored, and a NaN in any
        /// compared field makes a value unequal to itself.
        /// </summary>
        static public bool operator ==(QUADATIASevenPar par1, QUADATIASevenPar par2)
        {
            if (par1.OriginX != par2.OriginX) return false;
            if (par1.OriginY != par2.OriginY) return false;
            if (par1.OriginZ != par2.OriginZ) return false;
            if (par1.ShiftX != par2.ShiftX) return false;
            if (par1.ShiftY != par2.ShiftY) return false;
            if (par1.ShiftZ != par2.ShiftZ) return false;
            if (par1.RotationX != par2.RotationX) return false;
            if (par1.RotationY != par2.RotationY) return false;
            if (par1.RotationZ != par2.RotationZ) return false;
            if (par1.IsEncrypted != par2.IsEncrypted) return false;
            if (par1.EncryptionPWD != par2.EncryptionPWD) return false;
            if (par1.Scale != par2.Scale) return false;

            return true;
        }

        /// <summary>
        /// Tests the same twelve fields with !=, so it is always the negation of ==.
        /// </summary>
        static public bool operator !=(QUADATIASevenPar par1, QUADATIASevenPar par2)
        {
            if (par1.OriginX != par2.OriginX) return true;
            if (par1.OriginY != par2.OriginY) return true;
            if (par1.OriginZ != par2.OriginZ) return true;
            if (par1.ShiftX != par2.ShiftX) return true;
            if (par1.ShiftY != par2.ShiftY) return true;
            if (par1.ShiftZ != par2.ShiftZ) return true;
            if (par1.RotationX != par2.RotationX) return true;
            if (par1.RotationY != par2.RotationY) return true;
            if (par1.RotationZ != par2.RotationZ) return true;
            if (par1.IsEncrypted != par2.IsEncrypted) return true;
            if (par1.EncryptionPWD != par2.EncryptionPWD) return true;
            if (par1.Scale != par2.Scale) return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Prints a title line and three \r-terminated lines: origins to 4 decimals, shifts to 3,
        /// rotations to 4. Scale and the encryption fields are not shown, and an encrypted struct
        /// prints its transformed values.
        /// </summary>
        public string GetString()
        {
            string str;
            str = "坐标系转换:\r";
            str = str + "X0  Y0  Z0(m) : " + this.OriginX.ToString("f4") + "," + this.OriginY.ToString("f4") + "," + this.OriginZ.ToString("f4") + "\r";
            str = str + "DX DY DZ(\") : " + this.ShiftX.ToString("f3") + "," + this.ShiftY.ToString("f3") + "," + this.ShiftZ.ToString("f3") + "\r";
            str = str + "WX WY WZ(ppm) : " + this.RotationX.ToString("f4") + "," + this.RotationY.ToString("f4") + "," + this.RotationZ.ToString("f4") + "\r";
            return str;
        }

        /// <summary>
        /// Same layout as GetString, but uses default ToString, giving full precision in the
        /// current culture's number format.
        /// </summary>
        public string GetString2()
        {
            string str;
            str = "坐标系转换:\r";
            str = str + "X0  Y0  Z0(m) : " + this.OriginX.ToString() + "," + this.OriginY.ToString() + "," + this.OriginZ.ToString() + "\r";
            str = str + "DX DY DZ(\") : " + this.ShiftX.ToString() + "," + this.ShiftY.ToString() + "," + this.ShiftZ.ToString() + "\r";
            str = str + "WX WY WZ(ppm) : " + this.RotationX.ToString() + "," + this.RotationY.ToString() + "," + this.RotationZ.ToString() + "\r";
            return str;
        }
    }
}
