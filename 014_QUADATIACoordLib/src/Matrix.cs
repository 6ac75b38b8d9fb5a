using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

namespace Algorithm
{
    /// <summary>
    /// 矩阵：Coord 的最小二乘接口用它返回参数的协因数阵 D，运算交给 MathNet.Numerics
    /// </summary>
    public class Matrix : DenseMatrix
    {
        /// <summary>
        /// Copies m column-major, the storage layout DenseMatrix takes.
        /// </summary>
        public Matrix(Matrix<double> m)
            : base(m.RowCount, m.ColumnCount, m.ToColumnMajorArray())
        {
        }
    }
}
