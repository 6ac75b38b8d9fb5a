using System.Security.Cryptography;
using System.Security.Permissions;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 外扩方式
    /// </summary>
    public enum ExpandMethod : int
    {
        /// <summary>
        /// 未知
        /// </summary>
        unknow = -1,

        /// <summary>
        /// 外扩
        /// </summary>
        expand = 0,

        /// <summary>
        /// 平移
        /// </summary>
        translation = 1,

        /// <summary>
        /// 变形
        /// </summary>
        morph = 2
    }

    /// <summary>
    /// 多项式回归系数对,一对
    /// </summary>
    public struct ParaPolyRegressionOne
    {
        /// <summary>
        /// All four coefficients start at 0 in a default instance, so an unfilled set cannot be
        /// told apart from a fitted all-zero one.
        /// </summary>
        public double A00;       

        public double A01;       

        public double A10;       

        public double A11;       

        public int nPolyOrder;

        public static bool operator ==(ParaPolyRegressionOne par1, ParaPolyRegressionOne par2)
        {
            return par1.Equals(par2);
        }

        public static bool operator !=(ParaPolyRegressionOne par1, ParaPolyRegressionOne par2)
        {
            return !par1.Equals(par2);
        }
    }

    /// <summary>
    /// 点对，最小二乘法计算仿射变换
    /// </summary>
    public struct ZHDLGOCalusOneStep
    {
        /// <summary>
        /// 已知点号
        /// </summary>
        public int ID;

        /// <summary>
        /// As a struct, this pair is copied by value; changing SX on a copy taken from an array or
        /// list leaves the stored element unchanged.
        /// </summary>
        public double SX;

        public double SY;

        public double DX;

        public double DY;
    }

    /// <summary>
    /// 点对，最小二乘法计算仿射变换
    /// </summary>
    public struct ZHDLGOCalusOneStepSeven
    {
        /// <summary>
        /// 已知点号
        /// </summary>
        public int ID;

        public double X0;

        public double Y0;

        /// <summary>   
        /// 已知点高程   
        /// </summary>
        public double H;

        public double x;

        public double y;

        /// <summary>
        /// Separate from H above; C# names are case-sensitive, so h and H are two distinct fields.
        /// </summary>
        public double h;
    }

    /// <summary>
    /// 平面点对，最小二乘法计算仿射变换
    /// </summary>
    public struct QUADATIACalusFour
    {
        /// <summary>
        /// 已知点号
        /// </summary>
        public int ID;

        public double SX;

        public double SY;

        public double DX;

        public double DY;
    }

    /// <summary>
    /// 大地坐标与平面坐标转换用的已知点
    /// </summary>
    public struct QUADATIACalusSeven
    {
        /// <summary>
        /// 已知点号
        /// </summary>
        public int ID;

        /// <summary>
        /// 已知点大地纬度
        /// </summary>
        public double B;

        /// <summary>
        /// 已知点大地经度
        /// </summary>
        public double L;

        /// <summary>
        /// 已知点大地高
        /// </summary>
        public double H;

        public double x;

        public double y;

        /// <summary>
        /// Separate from H above; C# names are case-sensitive, so h and H are two distinct fields.
        /// </summary>
        public double h;
    }

    /// <summary>
    /// 空间直角坐标与正常高
    /// </summary>
    public struct QUADATIACalusH
    {
        /// <summary>
        /// 已知点大地X
        /// </summary>
        public double X;

        /// <summary>
        /// 已知点大地Y
        /// </summary>
        public double Y;

        /// <summary>
        /// 已知点大地Z
        /// </summary>
        public double Z;

        /// <summary>
        /// 已知点正常高H
        /// </summary>
        public double H;
    }

    /// <summary>
    /// 一次多项式拟合系数
    /// </summary>
    public struct ParaPolyFitOne
    {
        /// <summary>   
        /// 参考点Ｂ   
        /// </summary>   
        public double OriRso;

        /// <summary>   
        /// 参考点L   
        /// </summary>   
        public double OriCsni;

        /// <summary>   
        /// 地球半径 
        /// </summary>   
        public double R;

        /// <summary>
        /// The five coefficients sit in the same value as the reference point and R, so copying the
        /// struct carries all of them together.
        /// </summary>
        public double A1;

        public double A2;

        public double A3;

        public double A4;

        public double A5;

        public int P_res;

        public int P_n;

        public static bool operator ==(ParaPolyFitOne par1, ParaPolyFitOne par2)
        {
            return par1.Equals(par2);
        }

        public static bool operator !=(ParaPolyFitOne par1, ParaPolyFitOne par2)
        {
            return !par1.Equals(par2);
        }
    }

    /// <summary>
    /// 格网节点
    /// </summary>
    public struct GridNode
    {
        /// <summary>
        /// 格网文件中的B
        /// </summary>
        public double latnode;

        /// <summary>
        /// 格网文件中的L
        /// </summary>
        public double lonnode;

        /// <summary>
        /// A default node has these three offsets at 0, as well as latnode and lonnode.
        /// </summary>
        public double TXnode;

        public double TYnode;

        public double TZnode;
    }

    
    
    /// <summary>
    /// 四个平面点
    /// </summary>
    public struct ZHDXY
    {
        double X1;
        double Y1;
        double X2;
        double Y2;
        double X3;
        double Y3;
        double X4;
        double Y4;
    }
}
