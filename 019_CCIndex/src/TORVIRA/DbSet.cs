using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TORVIRA.PointCloud.CoreData
{
    /// <summary>
    /// The rows of one table: those read from it and those added since.
    /// </summary>
    public class DbSet<T> : IEnumerable<T> where T : new()
    {
        private readonly DbContextBase _mContext;
        private readonly List<T> _mAdded = new List<T>();
        private List<T> _mRows;

        internal DbSet(DbContextBase context)
        {
            _mContext = context;
        }

        private List<T> Rows => _mRows ?? (_mRows = _mContext.Load<T>());

        public void Add(T row)
        {
            Rows.Add(row);
            _mAdded.Add(row);
        }

        /// <summary>
        /// A copy of the rows, for reading.
        /// </summary>
        public IEnumerable<T> AsNoTracking() => Rows.ToList();

        public IEnumerator<T> GetEnumerator() => Rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void Save()
        {
            _mAdded.ForEach(_mContext.Insert);
            _mAdded.Clear();
        }
    }
}
