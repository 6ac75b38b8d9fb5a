/*
 * Holds five height parameters (H0, E0, Kb, Kl, N0) plus two TgoHeightFixModel slots, and reads or
 * writes the five numbers as a text block led by a fixed header. The nVersion argument does not
 * change the layout. Clone, GetString and the equality operators work on the five numbers, while
 * TgoHeightFixModel only groups two Wuhan model fields.
 */
using System;
using System.IO;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 三角高程参数
    /// </summary>
    public struct TgoHeightFixParams
    {
        private double e0;
        private double h0;
        private double kb;
        private double kl;
        private double n0;
        public TgoHeightFixModel BL_MODEL;
        public TgoHeightFixModel BH_MODEL;
        /// <summary>
        /// 参考椭球高
        /// </summary>
        public double E0Tgo
        {
            get { return e0; }
            set { e0 = value; }
        }
        /// <summary>
        /// 参考大地高
        /// </summary>
        public double H0Tgo
        {
            get { return h0; }
            set { h0 = value; }
        }
        /// <summary>
        /// 大地纬度
        /// </summary>
        public double KbTgo
        {
            get { return kb; }
            set { kb = value; }
        }
        /// <summary>
        /// 大地经度
        /// </summary>
        public double KlTgo
        {
            get { return kl; }
            set { kl = value; }
        }
        /// <summary>
        /// 参考大地高的高程异常
        /// </summary>
        public double N0Tgo
        {
            get { return n0; }
            set { n0 = value; }
        }
        #region 存取
        public void DataTextOut(System.IO.StreamWriter sw,StreamReader rw,int nVersion, bool bStore)
        {
            // Store writes an empty line, the header, then H0, E0, Kb, Kl and N0 in that order,
            // each as a three-character key followed by the value; no line follows N0.
            if (bStore == true)
            {
                sw.WriteLine();

                sw.WriteLine("DJGCHS");

                String str;
                str = "H0=" + this.H0Tgo.ToString();
                sw.WriteLine(str);
                str = "E0=" + this.E0Tgo.ToString();
                sw.WriteLine(str);
                str = "Kb=" + this.KbTgo.ToString();
                sw.WriteLine(str);
                str = "Kl=" + this.KlTgo.ToString();
                sw.WriteLine(str);
                str = "N0=" + this.N0Tgo.ToString();
                sw.WriteLine(str);
            }
            else
            {
                String szTemp;
                String fileCode;

                // The loader expects the header on the first line it reads and does not skip the
                // empty line the store path puts before it. Substring(3) then strips each key, and
                // a missing line makes Substring throw on null.
                fileCode = rw.ReadLine();
                if (fileCode != "DJGCHS") throw (new QUADATIAException("三角高程拟合文件头错"));

                szTemp = rw.ReadLine().Substring(3);
                this.H0Tgo = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.E0Tgo = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.KbTgo = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.KlTgo = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.N0Tgo = Convert.ToDouble(szTemp);
            }
        }
        #endregion

        public TgoHeightFixParams Clone()
        {
            // MemberwiseClone copies every field as it stands, BL_MODEL and BH_MODEL included.
            TgoHeightFixParams retval = (TgoHeightFixParams)this.MemberwiseClone();
            return retval;
        }

        public string GetString()
        {
            string str;

            // Prints H0, E0, N0, Kb, Kl, which differs from the order in the text block. Only Kb
            // and Kl get a fixed 9-decimal format.
            str = "H0  E0  N0  Kb  Kl三角高程拟合参数: " + this.H0Tgo.ToString() + "," + this.E0Tgo.ToString() + "," + this.N0Tgo.ToString() + "," + this.KbTgo.ToString("f9") + "," + this.KlTgo.ToString("f9") + "\r";
            return str;
        }

        #region 非抽象函数//EVALUATION
        /// <summary>
        /// Equality covers the five numbers and ignores the two model fields. != tests the same
        /// fields, so it is always the negation of ==.
        /// </summary>
        static public bool operator ==(TgoHeightFixParams par1, TgoHeightFixParams par2)
        {
            if (par1.H0Tgo != par2.H0Tgo) return false;
            if (par1.E0Tgo != par2.E0Tgo) return false;
            if (par1.KbTgo != par2.KbTgo) return false;
            if (par1.KlTgo != par2.KlTgo) return false;
            if (par1.N0Tgo != par2.N0Tgo) return false;
            return true;
        }

        static public bool operator !=(TgoHeightFixParams par1, TgoHeightFixParams par2)
        {
            if (par1.H0Tgo != par2.H0Tgo) return true;
            if (par1.E0Tgo != par2.E0Tgo) return true;
            if (par1.KbTgo != par2.KbTgo) return true;
            if (par1.KlTgo != par2.KlTgo) return true;
            if (par1.N0Tgo != par2.N0Tgo) return true;
            return false;
        }
        #endregion
    }

    /// <summary>
    /// 三角高程拟合所用的地方参考面
    /// </summary>
    public struct TgoHeightFixModel
    {
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26LOCALFix;
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26NORMALFix;
    }
}
