/*
 * Checks the SQL geometry functions end to end: each test opens an in-memory SQLite connection
 * with the functions bound, passes JSON shapes in as parameters, and compares the scalar results.
 * The expected numbers come from the constants above, worked by hand in the comments below. The
 * aggregate tests refill a one-column table with the shapes before each call, so no rows carry
 * over between calls. The helpers here build the SQL, bind parameters named p0, p1 and so on, and
 * read back the first column of the first row.
 */
using System;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using Lorvatra.Velritix;
using Lorvatra.Velritix.GdalHelper;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part004Tests
    {
        const string Point = "{\"x\":1,\"y\":2}";
        const string Line = "{\"paths\":[[[0,0],[3,4],[3,8]]]}";
        // A 10 x 10 square with a 2 x 2 hole; the rings below it are left open and closed by the reader.
        const string Holed = "{\"rings\":[[[0,0],[0,10],[10,10],[10,0],[0,0]],[[2,2],[4,2],[4,4],[2,4],[2,2]]]}";
        const string Overlap = "{\"rings\":[[[5,5],[15,5],[15,15],[5,15]]]}";
        const string Beside = "{\"rings\":[[[10,0],[20,0],[20,10],[10,10]]]}";
        /// <summary>
        /// Its left edge sits 0.00005 inside Holed's right side, so the overlap is 0.00005 x 10 =
        /// 0.0005.
        /// </summary>
        const string Sliver = "{\"rings\":[[[9.99995,0],[20,0],[20,10],[9.99995,10]]]}";
        const string Far = "{\"rings\":[[[50,50],[60,50],[60,60],[50,60]]]}";

        // Binds the part's [SQLiteFunction] classes on one connection, as the README shows.
        static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection("Data Source=:memory:");
            connection.Open();
            // Each type in the assembly that holds Soarea gets one new instance for each of its
            // SQLiteFunction attributes, bound to this connection only, so a later connection
            // starts without them.
            foreach (Type type in typeof(Soarea).Assembly.GetTypes())
                foreach (SQLiteFunctionAttribute attribute in type.GetCustomAttributes(typeof(SQLiteFunctionAttribute), false))
                    connection.BindFunction(attribute, (SQLiteFunction)Activator.CreateInstance(type));
            return connection;
        }

        static object Query(SQLiteConnection connection, string sql, params object[] values)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The function name is pasted into the SQL text, so it must be a bare name such as sogi or
        /// sogu.
        /// </summary>
        static object Aggregate(SQLiteConnection connection, string function, params object[] shapes)
        {
            // Dropping and recreating the table before each call keeps rows from an earlier call
            // out of this aggregate.
            TestPackage.Execute(connection, "DROP TABLE IF EXISTS shape; CREATE TABLE shape (geometry TEXT)");
            foreach (object shape in shapes)
                TestPackage.Execute(connection, "INSERT INTO shape VALUES (@p0)", shape);
            return Query(connection, "SELECT " + function + "(geometry) FROM shape");
        }

        [Fact]
        public void MeasuresAndBoundsOfPointsLinesAndPolygons()
        {
            using (var connection = Open())
            {
                // The outer square is 10 x 10 = 100 and the hole is 2 x 2 = 4, so 100 - 4 = 96.
                Assert.Equal(96.0, Query(connection, "SELECT soarea(@p0)", Holed));
                // The path runs (0,0) to (3,4) for 5, then (3,4) to (3,8) for 4, so the length is
                // 9.
                Assert.Equal(9.0, Query(connection, "SELECT sodistance(@p0)", Line));
                // A polygon has no length here, so it gives 0.
                Assert.Equal(0.0, Query(connection, "SELECT sodistance(@p0)", Holed));
                Assert.Equal(new object[] { 0.0, 3.0, 0.0, 8.0 }, new[] {
                    Query(connection, "SELECT soxmin(@p0)", Line), Query(connection, "SELECT soxmax(@p0)", Line),
                    Query(connection, "SELECT soymin(@p0)", Line), Query(connection, "SELECT soymax(@p0)", Line) });
                // Two shells that do not contain each other are read as one multipolygon.
                Assert.Equal(200.0, Query(connection, "SELECT soarea(@p0)",
                    "{\"rings\":[[[0,0],[10,0],[10,10],[0,10]],[[20,20],[30,20],[30,30],[20,30]]]}"));
                // A crossed first shell (a bow tie, not a valid polygon) is left out, the valid shells after it kept.
                Assert.Equal(200.0, Query(connection, "SELECT soarea(@p0)",
                    "{\"rings\":[[[0,0],[10,10],[10,0],[0,10]],[[20,0],[30,0],[30,10],[20,10]],[[40,0],[50,0],[50,10],[40,10]]]}"));
            }
        }

        [Fact]
        public void ChineseFieldTextIsHandedToGdalInTheGbkItIsReadBackIn()
        {
            IntPtr text = GdalExportFunctionHelper.StringToIntPtr("北京市");
            try { Assert.Equal("北京市", GdalExportFunctionHelper.IntPtrToString(text)); }
            finally { Marshal.FreeHGlobal(text); }
        }

        [Fact]
        public void IntersectionDifferenceAndFallback()
        {
            using (var connection = Open())
            {
                // The overlap is the square [5,10] x [5,10], with area 25; the hole at [2,4] lies
                // outside it.
                Assert.Equal(25.0, Query(connection, "SELECT soarea(soxi(@p0, @p1))", Holed, Overlap));
                // A mixed result (a square and the line where the second shell touches) keeps its polygon.
                Assert.Equal(25.0, Query(connection, "SELECT soarea(soxi(@p0, @p1))", Holed,
                    "{\"rings\":[[[5,5],[15,5],[15,15],[5,15]],[[10,0],[20,0],[20,4],[10,4]]]}"));
                // The point (1,2) lies in the square but outside the hole, so its text comes back
                // unchanged.
                Assert.Equal(Point, Query(connection, "SELECT soxi(@p0, @p1)", Point, Holed));
                // A polygon keeps only a polygonal result of at least 0.001.
                Assert.Equal("", Query(connection, "SELECT soxi(@p0, @p1)", Holed, Beside));
                // The sliver's area of 0.0005 is under the 0.001 limit, so the result is dropped.
                Assert.Equal("", Query(connection, "SELECT soxi(@p0, @p1)", Holed, Sliver));
                Assert.Equal("", Query(connection, "SELECT soxi(@p0, @p1)", Holed, Far));

                // The overlap of 25 is cut from 96, which leaves 71.
                Assert.Equal(71.0, Query(connection, "SELECT soarea(soxo(@p0, @p1))", Holed, Overlap));
                // Cut in two, the result is written as one list of rings and read back whole.
                Assert.Equal(76.0, Query(connection, "SELECT soarea(soxo(@p0, @p1))", Holed,
                    "{\"rings\":[[[4,-1],[6,-1],[6,11],[4,11]]]}"));
                // Two line pieces (a multi-line) have no JSON form.
                Assert.Equal("", Query(connection, "SELECT soxo(@p0, @p1)", "{\"paths\":[[[-5,5],[15,5]]]}", Holed));

                // The second argument is used when the first is NULL or empty; otherwise the first
                // comes back.
                Assert.Equal(new object[] { "b", "b", "a" }, new[] {
                    Query(connection, "SELECT soif(NULL, 'b')"), Query(connection, "SELECT soif('', 'b')"), Query(connection, "SELECT soif('a', 'b')") });
            }
        }

        [Fact]
        public void AggregatesIntersectAndUniteTheRows()
        {
            using (var connection = Open())
            {
                string square8 = "{\"rings\":[[[0,0],[8,0],[8,8],[0,8]]]}";
                // NULL and empty rows are skipped. Holed with Overlap gives [5,10] squared, and
                // that with square8 gives [5,8] squared, so 3 x 3 = 9.
                Assert.Equal(9.0, Query(connection, "SELECT soarea(@p0)", Aggregate(connection, "sogi", Holed, null, Overlap, "", square8)));
                Assert.Equal("", Aggregate(connection, "sogi", Holed, Far, Overlap));
                Assert.Equal("", Aggregate(connection, "sogi"));

                // The null row is skipped. Beside only touches Holed along x = 10, so 96 + 100 =
                // 196.
                Assert.Equal(196.0, Query(connection, "SELECT soarea(@p0)", Aggregate(connection, "sogu", Holed, null, Beside)));
                // With only one readable shape, its text comes back as it was stored.
                Assert.Equal(Overlap, Aggregate(connection, "sogu", "", Overlap));
                // With no rows, the union gives NULL, while the intersection above gives an empty
                // string.
                Assert.Equal(DBNull.Value, Aggregate(connection, "sogu"));
                // Two uses of each in one query keep apart: a is Overlap then Beside, b is Far twice.
                Assert.Equal("25.0 100.0 175.0 100.0", Query(connection, "SELECT soarea(sogi(a)) || ' ' || soarea(sogi(b)) || ' ' || soarea(sogu(a)) || ' ' || soarea(sogu(b)) FROM (SELECT @p0 AS a, @p2 AS b UNION ALL SELECT @p1, @p2)", Overlap, Beside, Far));
            }
        }

        [Fact]
        public void NullEmptyAndUnreadableTextGiveTheDefaults()
        {
            using (var connection = Open())
            {
                // These cover NULL, empty, non-JSON and JSON without a shape key.
                foreach (object bad in new object[] { DBNull.Value, "", "not json", "{\"z\":1}" })
                {
                    Assert.Equal(0.0, Query(connection, "SELECT soarea(@p0)", bad));
                    Assert.Equal(0.0, Query(connection, "SELECT sodistance(@p0)", bad));
                    Assert.Equal(0.0, Query(connection, "SELECT soxmax(@p0)", bad));
                    Assert.Equal("", Query(connection, "SELECT soxi(@p0, @p1)", bad, Holed));
                    Assert.Equal("", Query(connection, "SELECT soxo(@p0, @p1)", Holed, bad));
                }
                // Unreadable and NULL rows are skipped, so the union again has nothing and gives
                // NULL.
                Assert.Equal(DBNull.Value, Aggregate(connection, "sogu", "not json", DBNull.Value));
                Assert.Equal("", Aggregate(connection, "sogi", "not json", DBNull.Value));
            }
        }
    }
}
