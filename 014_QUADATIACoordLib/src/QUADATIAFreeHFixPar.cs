/*
 * Holds a set of fitting parameters (base height H0, coefficients Kb and Kl, and a reference
 * latitude B0 and longitude L0) and moves them to and from a line-based text block. DataTextOut
 * writes when bStore is true and reads otherwise, using only one of the two streams in a call;
 * nVersion 2 or higher adds the B0 and L0 lines on both paths. The ZoneName properties expose the
 * reference angles as text through CAngle and QUADATIACoord. Clone, GetString and the equality
 * operators work on the numeric fields.
 */
using System;
using System.IO;

using QUADATIA.Coord;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 三高程拟合参数
    /// </summary>
    public struct QUADATIAFreeHFixPar
    {
        private double hG;
        private double bG;
        private double lG;

        /// <summary>
        /// 参考椭球高
        /// </summary>
        public double Height0
        {
            get { return hG; }
            set { hG = value; } 
        }

        /// <summary>
        /// 大地纬度
        /// </summary>
        public double ScaleBias
        {
            get { return bG; }
            set { bG = value; }
        }

        /// <summary>
        /// 大地经度
        /// </summary>
        public double ScaleLinear
        {
            get { return lG; }
            set { lG = value; }
        }

        /// <summary>
        /// 参考点纬度
        /// </summary>
        public double Bias0
        {
            get { return b0; }
            set { b0 = value; }
        }
        /// <summary>
        /// The getter hands Bias0 to CAngle.DegToDegMinSec and returns the text it produces. The
        /// setter parses text with QUADATIACoord.szToValue, passing false where Longitude0ZoneName
        /// passes true, and stores the result through Bias0.
        /// </summary>
        public string Bias0ZoneName
        {
            get 
            {
                string retval;
                CAngle.DegToDegMinSec(Bias0, out retval);
                return retval;
            }
            set { Bias0 = QUADATIACoord.szToValue(value, false); }
        }
        /// <summary>
        /// 参考点经度
        /// </summary>
        public double Longitude0
        {
            get { return l0; }
            set { l0 = value; }
        }
        public string Longitude0ZoneName
        {
            get
            {
                string retval;
                CAngle.DegToDegMinSec(Longitude0, out retval);
                return retval;
            }
            set { Longitude0 = QUADATIACoord.szToValue(value, true); }
        }
        private double b0;
        private double l0;
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26LOCALFix;
        public QUADATIA.Wuhan.ZHDXYCP26 pXYCP26NORMALFix;
        public QUADATIA.Wuhan.ZHDBINHead pHFixGrid;

        #region 存取
        public void DataTextOut(System.IO.StreamWriter sw,StreamReader rw,int nVersion, bool bStore)
        {
            if (bStore)
            {
                string str;
                string code = "hjs";
                str = code;
                sw.WriteLine(str);

                str = "H0=" + this.Height0.ToString();
                sw.WriteLine(str);
                str = "Kb=" + this.ScaleBias.ToString();
                sw.WriteLine(str);
                str = "Kl=" + this.ScaleLinear.ToString();
                sw.WriteLine(str);
                if (nVersion >= 2)
                {
                    str = "B0=" + this.Bias0.ToString();
                    sw.WriteLine(str);
                    str = "L0=" + this.Longitude0.ToString();
                    sw.WriteLine(str);
                }
                sw.WriteLine();
                sw.WriteLine("21");
            }
            else
            {
                String szTemp = null;
                string code = "hjs";
                // The first line must equal the header exactly. Any other text, including an empty
                // line, raises QUADATIAException.
                string fileCode = rw.ReadLine();
                if (fileCode != code) throw(new QUADATIAException("几何拟合文件头错"));               

                szTemp = rw.ReadLine().Substring(3);
                this.Height0 = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.ScaleBias = Convert.ToDouble(szTemp);

                szTemp = rw.ReadLine().Substring(3);
                this.ScaleLinear = Convert.ToDouble(szTemp);

                if (nVersion >= 2)
                {
                    szTemp = rw.ReadLine().Substring(3);
                    this.Bias0 = Convert.ToDouble(szTemp);

                    szTemp = rw.ReadLine().Substring(3);
                    this.Longitude0 = Convert.ToDouble(szTemp);
                }
                // Consumes one trailing line after the fields.
                rw.ReadLine();
            }
        }
#endregion

        /// <summary>
        /// 拷贝构建
        /// </summary>
        /// <returns></returns>
        public QUADATIAFreeHFixPar Clone()
        {
            // MemberwiseClone already copies every field, b0, l0 and the three Wuhan fields
            // included. The property assignments that follow set the same values again.
            QUADATIAFreeHFixPar retval = (QUADATIAFreeHFixPar)this.MemberwiseClone();
            retval.Height0 = this.Height0;
            retval.ScaleBias = this.ScaleBias;
            retval.ScaleLinear = this.ScaleLinear;
            retval.Bias0 = this.Bias0;
            retval.Longitude0 = this.Longitude0;
            return retval;
        }

        public string GetString()
        {
            return "H0  Kb  Kl拟合参数: " + this.Height0.ToString("f5") + "," + this.ScaleBias.ToString("f9") + "," + this.ScaleLinear.ToString("f9") + "\r";
        }

        #region 非抽象函数//EVALUATION
        /// <summary>
        /// Only Height0, ScaleBias and ScaleLinear are compared, so values that differ just in
        /// Bias0 or Longitude0 are equal. != tests the same three fields, so it is always the
        /// negation of ==.
        /// </summary>
        static public bool operator ==(QUADATIAFreeHFixPar par1, QUADATIAFreeHFixPar par2)
        {
            if (par1.Height0 != par2.Height0) return false;
            if (par1.ScaleBias != par2.ScaleBias) return false;
            if (par1.ScaleLinear != par2.ScaleLinear) return false;
            return true;
        }

        static public bool operator !=(QUADATIAFreeHFixPar par1, QUADATIAFreeHFixPar par2)
        {
            if (par1.Height0 != par2.Height0) return true;
            if (par1.ScaleBias != par2.ScaleBias) return true;
            if (par1.ScaleLinear != par2.ScaleLinear) return true;
            return false;
        }
        #endregion
    }
}
