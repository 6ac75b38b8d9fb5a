/*
 * Runs the static database helper against a real table. It creates and fills the table, then reads
 * a scalar, a single row, a filtered table and a forward reader. A failing query must return null.
 */
using Component.Share;
using Xunit;

namespace Component.Share.Tests
{
    public class DBHelperTests
    {
        [Fact]
        public void StoresAndQueriesRows()
        {
            // Dropped first so that every run starts from an empty table.
            DBHelper.ExecNonQuery("DROP TABLE IF EXISTS uav");
            DBHelper.ExecNonQuery("CREATE TABLE uav (id INTEGER, name TEXT)");
            DBHelper.ExecNonQuery("INSERT INTO uav VALUES (1, 'A1'), (2, 'B2')");

            // COUNT(*) comes back boxed as a long.
            Assert.Equal(2L, DBHelper.ExecuteScalar("SELECT COUNT(*) FROM uav"));
            Assert.Equal("B2", DBHelper.ExecuteDataRow("SELECT name FROM uav WHERE id = 2")["name"]);
            // No matching row gives null rather than an empty row.
            Assert.Null(DBHelper.ExecuteDataRow("SELECT name FROM uav WHERE id = 3"));
            var table = DBHelper.GetDataSet("uav", "id = 1");
            Assert.Equal("uav", table.TableName);
            Assert.Single(table.Rows);
            using (var reader = DBHelper.ExecWithQuery("SELECT id FROM uav ORDER BY id"))
            {
                Assert.True(reader.Read());
                Assert.Equal(1L, reader.GetInt64(0));
            }
            // The query on a missing table returns null rather than throwing.
            Assert.Null(DBHelper.Execute("SELECT * FROM missing_table"));
        }
    }
}
