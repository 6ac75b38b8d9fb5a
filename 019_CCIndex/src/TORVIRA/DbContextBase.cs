using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TORVIRA.PointCloud.CoreData
{
    /// <summary>
    /// A unit of work on the index database (SQLite, file DataSource): each set is a table named
    /// after its row class, with a column per public property of a simple type, made when missing.
    /// A set reads its table on first use; SaveChanges writes back the rows it read that have
    /// changed and adds those added to it.
    /// </summary>
    public abstract class DbContextBase : IDisposable
    {
        private readonly SQLiteConnection _mConnection;
        private readonly List<Action> _mSaves = new List<Action>();

        /// <summary>
        /// The database file; CCIndex.db beside the program unless set.
        /// </summary>
        public static string DataSource { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CCIndex.db");

        protected DbContextBase()
        {
            _mConnection = new SQLiteConnection($"Data Source={DataSource}");
            _mConnection.Open();
        }

        protected DbSet<T> Set<T>() where T : new()
        {
            var columns = Columns<T>().Select(p => $"{p.Name} {SqlType(p.PropertyType)}");
            Execute($"CREATE TABLE IF NOT EXISTS {typeof(T).Name} ({string.Join(", ", columns)})");
            var set = new DbSet<T>(this);
            _mSaves.Add(set.Save);
            return set;
        }

        /// <summary>
        /// Writes the rows changed and those added since the last call, all or none.
        /// </summary>
        public int SaveChanges()
        {
            using (var transaction = _mConnection.BeginTransaction())
            {
                _mSaves.ForEach(save => save());
                transaction.Commit();
            }
            return _mSaves.Count;
        }

        public void Dispose() => _mConnection.Dispose();

        /// <summary>
        /// The table's rows; their row ids go to rowIds when given.
        /// </summary>
        internal List<T> Load<T>(List<long> rowIds = null) where T : new()
        {
            var rows = new List<T>();
            var columns = Columns<T>().ToDictionary(p => p.Name);
            using (var command = new SQLiteCommand($"SELECT rowid, * FROM {typeof(T).Name}", _mConnection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new T();
                    rowIds?.Add(reader.GetInt64(0));
                    for (int i = 1; i < reader.FieldCount; i++)
                        if (columns.TryGetValue(reader.GetName(i), out PropertyInfo property) && !reader.IsDBNull(i))
                            property.SetValue(row, Convert.ChangeType(reader.GetValue(i), property.PropertyType, CultureInfo.InvariantCulture));
                    rows.Add(row);
                }
            return rows;
        }

        internal void Insert<T>(T row)
        {
            var columns = Columns<T>().ToList();
            Write(row, $"INSERT INTO {typeof(T).Name} ({string.Join(", ", columns.Select(p => p.Name))}) VALUES ({string.Join(", ", columns.Select(p => "@" + p.Name))})");
        }

        internal void Update<T>(T row, long rowId)
        {
            Write(row, $"UPDATE {typeof(T).Name} SET {string.Join(", ", Columns<T>().Select(p => p.Name + " = @" + p.Name))} WHERE rowid = @rowid", rowId);
        }

        /// <summary>
        /// The row's column values, in column order.
        /// </summary>
        internal object[] Values<T>(T row) => Columns<T>().Select(p => p.GetValue(row)).ToArray();

        /// <summary>
        /// Runs sql with the row's columns as parameters, and rowId as @rowid when given.
        /// </summary>
        private void Write<T>(T row, string sql, long? rowId = null)
        {
            using (var command = new SQLiteCommand(sql, _mConnection))
            {
                foreach (PropertyInfo property in Columns<T>())
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(row) ?? DBNull.Value);
                if (rowId != null)
                    command.Parameters.AddWithValue("@rowid", rowId);
                command.ExecuteNonQuery();
            }
        }

        private void Execute(string sql)
        {
            using (var command = new SQLiteCommand(sql, _mConnection))
                command.ExecuteNonQuery();
        }

        private static IEnumerable<PropertyInfo> Columns<T>() =>
            typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string)));

        private static string SqlType(Type type) =>
            type == typeof(string) ? "TEXT" : type == typeof(double) || type == typeof(float) ? "REAL" : "INTEGER";
    }
}
