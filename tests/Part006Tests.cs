/*
 * Exercises the shared table and database base classes through two minimal subclasses over a new
 * SQLite file: rows are added, counted, filtered, edited, paged and removed. Transaction calls
 * made out of order must fail with fixed messages. A separate test checks that tree items set
 * their parent and level as they join and leave child lists.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part006Tests
    {
        class PlaceTable : BaseTable
        {
            public PlaceTable(SQLiteConnection connection) : base(connection) { Name = "place"; }
        }

        class PlaceDatabase : BaseDatabase
        {
            public PlaceDatabase(string file) : base(file) { }
        }

        [Fact]
        public void TableRowsAreAddedReadEditedCountedAndRemoved()
        {
            using (var database = new PlaceDatabase(Path.Combine(TestPackage.NewFolder(), "places.db")))
            {
                database.OpenConnection();
                TestPackage.Execute(database.Connection, "CREATE TABLE place (FID INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, size INTEGER)");
                var table = new PlaceTable(database.Connection);
                DataTable rows = table.GetDatas();
                // The FID key column is not among the first columns returned; name and size come
                // first.
                Assert.Equal(new[] { "name", "size" }, new[] { rows.Columns[0].ColumnName, rows.Columns[1].ColumnName });

                table.AddRow(rows.Rows.Add("a", 1));
                // Fill puts ("b", 2) into the first new row and ("c", 3) into the second.
                table.AddRows(new[] { rows.NewRow(), rows.NewRow() }.Fill("b", 2, "c", 3));
                Assert.Equal(3, table.GetCount(null));
                Assert.Equal(2, table.GetCount("size >= 2"));
                Assert.Equal(3, table.GetMax("size"));

                // A name that no one ANSI code page holds whole.
                table.Edit(1, new Dictionary<string, object> { { "name", "Straße 北京" } });
                // Index 1 is the second row, "b", so filtering on size 2 finds the edited name.
                DataTable filtered = table.GetDatas("size = 2");
                Assert.Equal("Straße 北京", filtered.Rows[0]["name"]);

                // Index 0 removes "a", and the filter then removes "c", which leaves only the
                // edited row.
                table.RemoveAt(0);
                table.RemoveAt("name = 'c'");
                DataTable page = table.GetDatas(0, 10);
                Assert.Single(page.Rows);
                Assert.Equal("Straße 北京", page.Rows[0]["name"]);
                database.CloseConnection();
            }
        }

        [Fact]
        public void TransactionsMustFollowAnOpenConnection()
        {
            using (var database = new PlaceDatabase(Path.Combine(TestPackage.NewFolder(), "places.db")))
            {
                // The expected texts are the exact exception messages thrown when a call comes
                // before the one it needs.
                Assert.Equal("请先调用OpenConnection方法！", Assert.Throws<System.Exception>(() => database.BeginTransaction()).Message);
                Assert.Equal("请先调用BeginTransaction方法！", Assert.Throws<System.Exception>(() => database.CommitTransaction()).Message);
            }
        }

        [Fact]
        public void ATreeItemTakesItsParentAndLevelFromTheChildrenItJoins()
        {
            var root = new BaseTreeItem("root");
            var child = new BaseTreeItem("child");
            var grandChild = new BaseTreeItem("grand child");
            root.Children.Add(child);
            child.Children.Add(grandChild);
            Assert.Same(root, child.Parent);
            // Levels count from the root: root 0, child 1, grandChild 2. After its parent leaves
            // the root, grandChild drops to 1.
            Assert.Equal(2, grandChild.Level);
            root.Children.Remove(child);
            Assert.Null(child.Parent);
            Assert.Equal(1, grandChild.Level);
        }
    }

    static class RowFilling
    {
        public static DataRow[] Fill(this DataRow[] rows, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // Value i goes to row i / 2, column i % 2, so values are paired per row; rows must
                // be long enough for values.Length / 2 rounded up.
                rows[i / 2][i % 2] = values[i];
            }
            return rows;
        }
    }
}
