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
        private List<object[]> _mSaved;
        private List<T> _mRows;

        internal DbSet(DbContextBase context)
        {
            _mContext = context;
        }

        /// <summary>
        /// The rows read come first, each with its row id and its values as last saved at the same
        /// index in _mRowIds and _mSaved.
        /// </summary>
        private List<T> Rows
        {
            get
            {
                if (_mRows == null)
                {
                    _mRows = _mContext.Load<T>(_mRowIds);
                    _mSaved = _mRows.Select(_mContext.Values).ToList();
                }
                return _mRows;
            }
        }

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
            // Only rows changed since they were read or last saved are written.
            for (int i = 0; i < _mRowIds.Count; i++)
            {
                var values = _mContext.Values(_mRows[i]);
                if (values.SequenceEqual(_mSaved[i])) continue;
                _mContext.Update(_mRows[i], _mRowIds[i]);
                _mSaved[i] = values;
            }
            _mAdded.ForEach(_mContext.Insert);
            _mAdded.Clear();
        }
    }
}
