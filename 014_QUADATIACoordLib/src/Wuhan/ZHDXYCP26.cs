namespace QUADATIA.Wuhan
{
    /// <summary>
    /// 地方参考面：文本文件，第一行为其基准参考面文件名，第二行为拟合类型位（1 多项式回归, 2 多项式拟合, 4 双三次拟合）
    /// </summary>
    public class ZHDXYCP26
    {
        public string ReferenceFileName;
        /// <summary>
        /// The second line is kept as text, not parsed.
        /// </summary>
        public string reservedrowcolstype;
        public int nPolyFitObjectID;
        public int nPolyBicubicFitObjectID;

        public void CreatePolyRegression()
        {
        }

        public void CreatePolyFit()
        {
        }

        public void CreatePolyBicubicFit()
        {
        }
    }
}
