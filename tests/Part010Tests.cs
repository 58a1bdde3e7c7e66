/*
 * Checks the SQL functions a vector package registers on its connection: area, length, bounds, a
 * NULL-or-empty fallback, an intersection test, two overlay functions and an overlay aggregate,
 * all over JSON geometry text. Bad, empty or NULL geometry gives 0, false or an empty string
 * rather than an error. The second test runs in its own AppDomain, so that SQLite is used there
 * before any package code loads, and checks that a package still loads features by extent.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using DotSpatial.Data;
using Lorvatra.Data;
using Lorvatra.Velritix.DotSpatialHelper;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part010Tests
    {
        /// <summary>
        /// These rings are not closed; the functions are expected to accept them as given.
        /// </summary>
        const string Square = "'{\"rings\":[[[0,0],[0,2],[2,2],[2,0]]]}'";
        const string Shifted = "'{\"rings\":[[[1,0],[1,2],[3,2],[3,0]]]}'";
        const string Far = "'{\"rings\":[[[10,10],[10,12],[12,12],[12,10]]]}'";

        /// <summary>
        /// SELECT is prepended here, so the argument may carry its own FROM and WHERE clauses.
        /// </summary>
        static object Scalar(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand("SELECT " + sql, connection))
            {
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void TheSqlFunctionsWorkOnAPackageConnection()
        {
            var package = Assert.IsType<VectorVelritix>(DsVelritix.OpenVelritix(Part007Tests.VectorPackage("graphic")));
            package.OpenConnection();
            var c = package.Connection;

            Assert.Equal(4.0, Scalar(c, "soarea(" + Square + ")"));
            Assert.Equal(0.0, Scalar(c, "soarea(NULL)"));
            Assert.Equal(0.0, Scalar(c, "soarea('')"));
            Assert.Equal(0.0, Scalar(c, "soarea('bad')"));
            // The path from (0,0) to (3,4) has length 5.
            Assert.Equal(5.0, Scalar(c, "sodistance('{\"paths\":[[[0,0],[3,4]]]}')"));
            Assert.Equal(new object[] { 1.0, 3.0, 0.0, 2.0, 0.0 },
                new[] { Scalar(c, "soxmin(" + Shifted + ")"), Scalar(c, "soxmax(" + Shifted + ")"), Scalar(c, "soymin(" + Shifted + ")"), Scalar(c, "soymax(" + Shifted + ")"), Scalar(c, "soxmax('bad')") });
            Assert.Equal(500.0, Scalar(c, "soxmax(shape) FROM geometry WHERE sp_id = 3"));
            // soif gives its second argument when the first is NULL or empty.
            Assert.Equal(new object[] { "b", "a", "b" }, new[] { Scalar(c, "soif(NULL, 'b')"), Scalar(c, "soif('a', 'b')"), Scalar(c, "soif('', 'b')") });
            Assert.True(Convert.ToBoolean(Scalar(c, "sointersects(" + Square + ", '{\"x\":1,\"y\":1}')")));
            Assert.False(Convert.ToBoolean(Scalar(c, "sointersects(" + Square + ", " + Far + ")")));
            Assert.False(Convert.ToBoolean(Scalar(c, "sointersects('bad', " + Square + ")")));

            // soxo of Square and Shifted has area 2, which matches Square with the strip x 1 to 2
            // taken out; soxi keeps just that strip, also 1 by 2.
            Assert.Equal(2.0, Scalar(c, "soarea(soxo(" + Square + ", " + Shifted + "))"));
            Assert.Equal("", Scalar(c, "soxo(NULL, " + Square + ")"));
            Assert.Equal("", Scalar(c, "soxo('bad', " + Square + ")"));
            Assert.Equal(2.0, Scalar(c, "soarea(soxi(" + Square + ", " + Shifted + "))"));
            Assert.Equal("", Scalar(c, "soxi('', " + Square + ")"));
            // Squares that do not meet give an empty string, not an empty geometry.
            Assert.Equal("", Scalar(c, "soxi(" + Square + ", " + Far + ")"));
            // Square, Shifted and a NULL row: the NULL is skipped, the overlap is 1 by 2.
            Assert.Equal(2.0, Scalar(c, "soarea(sogi(g)) FROM (SELECT " + Square + " AS g UNION ALL SELECT NULL UNION ALL SELECT " + Shifted + ")"));
            // With no rows at all the aggregate gives an empty string, and so it does when the
            // rows do not overlap.
            Assert.Equal("", Scalar(c, "sogi(g) FROM (SELECT " + Square + " AS g) WHERE 0"));
            Assert.Equal("", Scalar(c, "sogi(g) FROM (SELECT " + Square + " AS g UNION ALL SELECT " + Far + ")"));
            // Two uses in one query keep apart: a overlaps 1 by 2, b is Square twice.
            Assert.Equal("2.0 4.0", Scalar(c, "soarea(sogi(a)) || ' ' || soarea(sogi(b)) FROM (SELECT " + Square + " AS a, " + Square + " AS b UNION ALL SELECT " + Shifted + ", " + Square + ")"));

            // A square with a square hole: each ring is written closed once, with 5 points.
            string holed = (string)Scalar(c, "soxo('{\"rings\":[[[0,0],[0,4],[4,4],[4,0]]]}', '{\"rings\":[[[1,1],[1,3],[3,3],[3,1]]]}')");
            Assert.Equal(new[] { 5, 5 }, JObject.Parse(holed)["rings"].Select(ring => ring.Count()).ToArray());
            package.CloseConnection();
            package.Dispose();
        }

        /// <summary>Runs in a fresh domain where SQLite is first used before any package code loads.</summary>
        static void OpenAfterSqliteIsInUse()
        {
            UseSqlite();
            // The count goes back through domain data, since the callback runs inside the other
            // domain.
            AppDomain.CurrentDomain.SetData("count", LoadByExtent((string)AppDomain.CurrentDomain.GetData("file")));
        }

        static void UseSqlite()
        {
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
            }
        }

        static int LoadByExtent(string file)
        {
            var set = (ISvVectorSet)new SvDataProvider().Open(file);
            return set.ReLoadFeaturesByExtent(new Extent(0, 0, 100, 100));
        }

        [Fact]
        public void TheSqlFunctionsAreBoundWhenAPackageOpensAfterSqliteIsInUse()
        {
            // The new domain uses this domain's base directory, so it loads the same test and
            // package assemblies.
            var domain = AppDomain.CreateDomain("sqlite-first", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                domain.SetData("file", Part007Tests.VectorPackage("vector"));
                domain.DoCallBack(OpenAfterSqliteIsInUse);
                // Two of the package's features are expected within 0 to 100.
                Assert.Equal(2, domain.GetData("count"));
            }
            finally
            {
                // The domain is unloaded in finally, also when an assertion fails.
                AppDomain.Unload(domain);
            }
        }
    }
}
