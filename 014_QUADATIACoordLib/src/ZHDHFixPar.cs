/*
 * Holds six fitting coefficients A1 to A6 with an origin X0, Y0 and encryption state, and moves
 * them to and from a text block that opens with an empty line and a fixed header. Encrypt
 * multiplies all eight numbers by a password, and Decrypt divides them back when given the same
 * password. Clone, GetString and the equality operators cover the eight numbers, while the two
 * Wuhan model fields travel only with the memberwise copy.
 */
using System;
using System.IO;
using QUADATIA.Coord;

namespace QUADATIA.CoordLib
{
    public struct ZHDHFixPar
    {
        /// <summary>
        /// Backing field for Alpha, written as A1. The fields a2 to a6 back Beta, Gamma, Delta,
        /// Epsilon and Zeta, written as A2 to A6.
        /// </summary>
        private double al;
        private double a2;
        private double a3;
        private double a4;
        private double a5;
        private double a6;
        public int IsEncrypted;
        public double EncryptionPWD;
        private double x0;
        private double y0;
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26LOCALFix;
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26NORMALFix;

        /// <summary>
        /// X1
        /// </summary>
        public double Alpha
        {
            get { return al; }
            set { al = value; }
        }
        /// <summary>
        /// X2*W
        /// </summary>
        public double Beta
        {
            get { return a2; }
            set { a2 = value; }
        }
        /// <summary>
        /// Y1
        /// </summary>
        public double Gamma
        {
            get { return a3; }
            set { a3 = value; }
        }
        /// <summary>
        /// Y2*W
        /// </summary>
        public double Delta
        {
            get { return a4; }
            set { a4 = value; }
        }
        /// <summary>
        /// X1*R
        /// </summary>
        public double Epsilon
        {
            get { return a5; }
            set { a5 = value; }
        }
        /// <summary>
        /// Y1*R
        /// </summary>
        public double Zeta
        {
            get { return a6; }
            set { a6 = value; }
        }

        public double OriginX
        {
            get { return x0; }
            set { x0 = value; }
        }

        public double OriginY
        {
            get { return y0; }
            set { y0 = value; }
        }

        #region 存取
        public void DataTextOut(System.IO.StreamWriter sw,StreamReader rw,int nVersion, bool bStore)
        {
            // Store writes an empty line, the header, A1 to A6, IsEncrypted, a fixed
            // EncryptionPWD=0 line, X0, Y0 and a closing empty line. The real password is not
            // written, so a reloaded struct has EncryptionPWD 0.
            if (bStore == true)
            {
                sw.WriteLine();

                sw.WriteLine("HMFCS");

                string str;
                str = "A1=" + this.Alpha.ToString();
                sw.WriteLine(str);

                str = "A2=" + this.Beta.ToString();
                sw.WriteLine(str);

                str = "A3=" + this.Gamma.ToString();
                sw.WriteLine(str);

                str = "A4=" + this.Delta.ToString();
                sw.WriteLine(str);

                str = "A5=" + this.Epsilon.ToString();
                sw.WriteLine(str);

                str = "A6=" + this.Zeta.ToString();
                sw.WriteLine(str);

                str = "IsEncrypted=" + IsEncrypted.ToString();
                sw.WriteLine(str);

                str = "EncryptionPWD=0";
                sw.WriteLine(str);
                str = "X0=" + OriginX.ToString();
                sw.WriteLine(str);
                str = "Y0=" + OriginY.ToString();
                sw.WriteLine(str);

                sw.WriteLine();
            }
            else
            {
                string szTemp;

                // The header must be the first line read; the empty line the store path writes
                // before it is not skipped here.
                string fileCode = rw.ReadLine();
                if (fileCode != "HMFCS") throw (new QUADATIAException("高程拟合文件头错"));

                szTemp = rw.ReadLine().Substring(3);
                this.Alpha = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.Beta = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.Gamma = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.Delta = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.Epsilon = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.Zeta = Convert.ToDouble(szTemp);

                // Offsets 12 and 14 are the lengths of "IsEncrypted=" and "EncryptionPWD="; the
                // other keys are three characters.
                szTemp = rw.ReadLine().Substring(12);
                IsEncrypted = Convert.ToInt32(szTemp);

                szTemp = rw.ReadLine().Substring(14);

                EncryptionPWD = Convert.ToDouble(szTemp);
                szTemp = rw.ReadLine().Substring(3);
                this.OriginX = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.OriginY = Convert.ToDouble(szTemp);
                // Consumes the closing empty line.
                rw.ReadLine();
            }
        }
        #endregion

        #region 加解密
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="pwd"></param>
        public void Encrypt(double pwd)
        {
            // Records pwd and multiplies all eight numbers by it; for example, Alpha 2.5 with pwd
            // 4 becomes 10. A pwd of 0 sets all eight to 0.
            EncryptionPWD = pwd;
            IsEncrypted = 1;
            Alpha = Alpha * pwd;
            Beta = Beta * pwd;
            Gamma = Gamma * pwd;
            Delta = Delta * pwd;
            Epsilon = Epsilon * pwd;
            Zeta = Zeta * pwd;
            OriginX = OriginX * pwd;
            OriginY = OriginY * pwd;
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="pwd"></param>
        public void Decrypt(double pwd)
        {
            // Divides back only when pwd equals EncryptionPWD exactly, so Alpha 10 with pwd 4
            // returns to 2.5. Any other pwd throws QUADATIAException and leaves the values as they
            // are. IsEncrypted is not reset.
            if (pwd == EncryptionPWD)
            {
                Alpha = Alpha / pwd;
                Beta = Beta / pwd;
                Gamma = Gamma / pwd;
                Delta = Delta / pwd;
                Epsilon = Epsilon / pwd;
                Zeta = Zeta / pwd;
                OriginX = (OriginX / pwd);
                OriginY = (OriginY / pwd);
            }
            else throw (new QUADATIAException("解密密码不正确!"));
        }
        #endregion

        public string GetString()
        {
            string bufferStr;
            // Builds three lines: A1 to A3, then A4 to A6, each to 10 decimals and tab separated,
            // then X0, Y0 and a literal 0 in default format.
            bufferStr = "A1   A2   A3:   " + Alpha.ToString("f10") + "\t  " + Beta.ToString("f10") + "\t  " +
                this.Gamma.ToString("f10") + "\t" + "\r";
            bufferStr = bufferStr + "A4   A5   A6:   " + Delta.ToString("f10") + "\t  " + Epsilon.ToString("f10") + "\t  " +
                this.Zeta.ToString("f10") + "\t" + " \r";
            bufferStr = bufferStr + "高程拟合参数:   " + OriginX.ToString();
            bufferStr = bufferStr + "\t  " + OriginY.ToString();
            bufferStr = bufferStr + "\t  " + "0";
            bufferStr = bufferStr + "\t" + "\r";

            return bufferStr;
        }

        #region 非抽象函数//EVALUATION
        public ZHDHFixPar Clone()
        {
            // MemberwiseClone copies every field, encryption state and model fields included. The
            // assignments after it set the same eight values again.
            ZHDHFixPar retval = (ZHDHFixPar)this.MemberwiseClone();
            retval.Alpha = this.Alpha;
            retval.Beta = this.Beta;
            retval.Gamma = this.Gamma;
            retval.Delta = this.Delta;
            retval.Epsilon = this.Epsilon;
            retval.Zeta = this.Zeta;
            retval.OriginX = this.OriginX;
            retval.OriginY = this.OriginY;
            return retval;
        }

        /// <summary>
        /// Compares only the eight numbers; IsEncrypted, EncryptionPWD and the model fields are
        /// ignored. != tests the same fields, so it is always the negation of ==.
        /// </summary>
        static public bool operator ==(ZHDHFixPar par1, ZHDHFixPar par2)
        {
            if (par1.Alpha != par2.Alpha) return false;
            if (par1.Beta != par2.Beta) return false;
            if (par1.Gamma != par2.Gamma) return false;
            if (par1.Delta != par2.Delta) return false;
            if (par1.Epsilon != par2.Epsilon) return false;
            if (par1.Zeta != par2.Zeta) return false;
            if (par1.OriginX != par2.OriginX) return false;
            if (par1.OriginY != par2.OriginY) return false;

            return true;
        }

        static public bool operator !=(ZHDHFixPar par1, ZHDHFixPar par2)
        {
            if (par1.Alpha != par2.Alpha) return true;
            if (par1.Beta != par2.Beta) return true;
            if (par1.Gamma != par2.Gamma) return true;
            if (par1.Delta != par2.Delta) return true;
            if (par1.Epsilon != par2.Epsilon) return true;
            if (par1.Zeta != par2.Zeta) return true;
            if (par1.OriginX != par2.OriginX) return true;
            if (par1.OriginY != par2.OriginY) return true;

            return false;
        }
        #endregion
    }
}
