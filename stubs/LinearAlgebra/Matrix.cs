// Stand-in for the matrix library with namespace LinearAlgebra: a dense matrix of doubles with
// element access, product and transpose.
namespace LinearAlgebra
{
    public class Matrix
    {
        private readonly double[,] _mData;

        public Matrix(int rows, int cols)
        {
            _mData = new double[rows, cols];
        }

        public Matrix(double[,] data)
        {
            _mData = (double[,])data.Clone();
        }

        public int Rows => _mData.GetLength(0);

        public int Cols => _mData.GetLength(1);

        public double this[int row, int col]
        {
            get => _mData[row, col];
            set => _mData[row, col] = value;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            var r = new Matrix(a.Rows, b.Cols);
            for (var i = 0; i < a.Rows; i++)
                for (var j = 0; j < b.Cols; j++)
                    for (var k = 0; k < a.Cols; k++)
                        r[i, j] += a[i, k] * b[k, j];
            return r;
        }

        public Matrix Transpose()
        {
            var r = new Matrix(Cols, Rows);
            for (var i = 0; i < Rows; i++)
                for (var j = 0; j < Cols; j++)
                    r[j, i] = this[i, j];
            return r;
        }
    }
}
