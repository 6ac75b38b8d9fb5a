using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TORVIRA.PointCloud.CoreData
{
    /// <summary>
    /// The rows of one table: those read from it, tracked, and those added since.
    /// </summary>
    public class DbSet<T> : IEnumerable<T> where T : new()
    {
        private readonly DbContextBase _mContext;
        private readonly List<T> _mAdded = new List<T>();
        private readonly List<long> _mRowIds = new List<long>();
        private List<T> _mRows;

        internal DbSet(DbContextBase context)
        {
            _mContext = context;
        }

        /// <summary>
        /// The rows read come first, each with its row id at the same index in _mRowIds.
        /// </summary>
        private List<T> Rows => _mRows ?? (_mRows = _mContext.Load<T>(_mRowIds));

        public void Add(T row)
        {
            Rows.Add(row);
            _mAdded.Add(row);
        }

        /// <summary>
        /// The rows as saved, read afresh: changing them changes nothing in the table.
        /// </summary>
        public IEnumerable<T> AsNoTracking() => _mContext.Load<T>();

        public IEnumerator<T> GetEnumerator() => Rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void Save()
        {
            for (int i = 0; i < _mRowIds.Count; i++)
                _mContext.Update(_mRows[i], _mRowIds[i]);
            _mAdded.ForEach(_mContext.Insert);
            _mAdded.Clear();
        }
    }
}
