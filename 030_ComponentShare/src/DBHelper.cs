/*
 * Runs SQL against one SQLite database file through a single static connection that every method
 * shares. The first call to any query method runs Init, which reads the DataBase config value and
 * resolves it against the directory of the executing assembly. Init reopens the connection only
 * when its connection string does not already name that file. ExecWithQuery and Execute turn any
 * exception into a null result, while ExecNonQuery, Query and ExecuteScalar let exceptions reach
 * the caller. ExecuteDataRow and GetDataSet are built on Execute, so they inherit its
 * null-on-error behaviour.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using NLog;

namespace Component.Share
{
    public static class DBHelper
    {
        /// <summary>
        /// Created with an empty connection string and left unopened; Init sets the real path and
        /// opens it on first use.
        /// </summary>
        private static readonly SQLiteConnection DbCont = new SQLiteConnection(string.Empty);

        /// <summary>
        /// Set once Init has run and never reset, so a DataBase config value that changes later is
        /// not picked up.
        /// </summary>
        private static bool _hasInited = false;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Init()
        {
            string strDb = Utility.Instance.GetConfig("DataBase");
            // CodeBase is a URI, so LocalPath turns it into a file path before the folder is
            // taken; a config value of "app.db" becomes "Data Source=<assembly folder>\app.db".
            string filepath = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Skips the close and reopen when the connection already points at this file.
            if (!DbCont.ConnectionString.Contains("Data Source=" + Path.Combine(filepath, strDb)))
            {
                // The connection is closed before its string is replaced so that the change is
                // made on a closed connection.
                DbCont.Close();
                DbCont.ConnectionString = "Data Source=" + Path.Combine(filepath, strDb);
                DbCont.Open();
            }
            _hasInited = true;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SQLiteDataReader ExecWithQuery(string sql)
        {
            if (!_hasInited)
            {
                if (!Init())
                    return null;
            }

            try
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(sql, DbCont);
                // The caller owns the returned reader and should close it. Any failure while
                // building or running the command yields null instead of an exception.
                return sqliteCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataSet Execute(string sql)
        {
            if (!_hasInited)
            {
                if (!Init())
                    return null;
            }

            try
            {
                var ds = new DataSet();
                SQLiteDataAdapter sqlite_adapter = new SQLiteDataAdapter(sql, DbCont);
                // Fill adds one table per result set, so callers read Tables[0] for a single
                // SELECT.
                sqlite_adapter.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExecNonQuery(string sql)
        {
            if (!_hasInited)
            {
                if (!Init())
                    return;
            }

            // There is no try block here, so SQL errors propagate, and the void return gives no
            // affected-row count.
            SQLiteCommand sqliteCommand = new SQLiteCommand(sql, DbCont);
            sqliteCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs sql with its values bound as parameters (@name in the text) instead of pasted in;
        /// errors propagate, as in ExecNonQuery.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable Query(string sql, params SQLiteParameter[] args)
        {
            // The result of Init is ignored here; the command runs on the shared connection either
            // way.
            if (!_hasInited)
                Init();
            var cmd = new SQLiteCommand(sql, DbCont);
            cmd.Parameters.AddRange(args);
            var dt = new DataTable();
            new SQLiteDataAdapter(cmd).Fill(dt);
            return dt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ExecNonQuery(string sql, params SQLiteParameter[] args)
        {
            if (!_hasInited)
                Init();
            var cmd = new SQLiteCommand(sql, DbCont);
            cmd.Parameters.AddRange(args);
            // Returns the affected-row count reported by ExecuteNonQuery.
            return cmd.ExecuteNonQuery();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object ExecuteScalar(string sql)
        {
            if (!_hasInited)
            {
                if (!Init())
                    return null;
            }

            // Logs the SQL text at Info level before it runs.
            LogHelper.Trace(LogLevel.Info,sql);
            SQLiteCommand sqliteCommand = new SQLiteCommand(sql, DbCont);
            // Returns the first column of the first row, or null when the query yields no rows.
            return sqliteCommand.ExecuteScalar();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataRow ExecuteDataRow(string sql)
        {

            DataSet dataSet = Execute(sql);
            // Null covers three cases: Execute failed, the query returned no table, or the table
            // had no rows.
            if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
                return null;
            return dataSet.Tables[0].Rows[0];
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetDataSet(string tableName,string where="")
        { 
            DataSet ds=new DataSet();
            // A non-empty filter is pasted in verbatim: tableName "T" with where "id=3" runs
            // "SELECT * FROM T where id=3".
            if (where!="")
            {
                ds = Execute("SELECT * FROM " + tableName + " where " + where);
            }
            else
            {
                ds = Execute("SELECT * FROM " + tableName);
            }

            if(ds == null)
            {
                return null;
            }
            // The adapter names its table "Table", so it is renamed to tableName for callers.
            var dt = ds.Tables[0];
            dt.TableName = tableName;
            return dt;
        }
    }
}
