/*
 * Builds packages from a metadata dictionary, with image tiles or with geometry and attribute
 * tables, then opens them through the data provider, the data manager or DsVelritix. The "type"
 * entry decides the set that comes back: image, online and vector each give their own class, and a
 * type without one gives null. Tile tests check which tile lands in each part of a drawn bitmap.
 * The vector test edits the store by position and checks the reloads, including reloads by extent
 * and by filter.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using Lorvatra.Data;
using Lorvatra.Safety;
using Lorvatra.Velritix.DotSpatialHelper;
using Point = NetTopologySuite.Geometries.Point;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part007Tests
    {
        internal const string Wkt = "PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\",GEOGCS[\"GCS_WGS_1984\"]]";

        /// <summary>
        /// The extent is 0..1024 with its origin at the top-left corner (0, 1024). In the tests,
        /// the level triples give level 2 one unit per pixel and level 1 two units per pixel.
        /// </summary>
        internal static Dictionary<string, string> Metadata(string type) => new Dictionary<string, string>
        {
            { "type", type }, { "xmin", "0" }, { "ymin", "0" }, { "xmax", "1024" }, { "ymax", "1024" },
            { "originx", "0" }, { "originy", "1024" }, { "lods", "[[0,4,1],[1,2,1],[2,1,1]]" }, { "wkt", Wkt },
            { "shapetype", "point" },
        };

        /// <summary>A vector package with three points in the geometry table and their names in the attribute table.</summary>
        internal static string VectorPackage(string type)
        {
            string file = TestPackage.Create(Path.Combine(TestPackage.NewFolder(), "wells.velritix"), Metadata(type));
            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", file)))
            {
                // The package's own password must be set before the connection opens.
                connection.SetPassword(VelritixManagement.GetPassWords(file));
                connection.Open();
                TestPackage.Execute(connection, "CREATE TABLE geometry (sp_id INTEGER, shape TEXT)");
                TestPackage.Execute(connection, "CREATE TABLE attribute (sp_id INTEGER, name TEXT)");
                var points = new[] { (10, "a"), (20, "b"), (500, "c") };
                for (int i = 0; i < points.Length; i++)
                {
                    // The doubled braces are literal braces and {0} appears twice, so point i sits
                    // at (n, n) with sp_id i + 1.
                    TestPackage.Execute(connection, "INSERT INTO geometry VALUES (@p0, @p1)", i + 1, string.Format("{{\"x\":{0},\"y\":{0}}}", points[i].Item1));
                    TestPackage.Execute(connection, "INSERT INTO attribute VALUES (@p0, @p1)", i + 1, points[i].Item2);
                }
            }
            return file;
        }

        [Fact]
        public void AnImagePackageOpensAsAnImageSetThatDrawsItsTilesInPlace()
        {
            string file = Path.Combine(TestPackage.NewFolder(), "roads@city.velritix");
            // Level 2 is 1 unit per pixel; rows count down from originy, so row 0 is the top one.
            TestPackage.Create(file, Metadata("image"), (2, 0, 0, TestPackage.Png(Color.Red)), (2, 1, 0, TestPackage.Png(Color.Lime)), (2, 0, 1, TestPackage.Png(Color.Blue)), (2, 1, 1, TestPackage.Png(Color.Yellow)));

            // The file name "roads@city" splits at the '@' into the set name and the project name.
            var set = Assert.IsType<SvImageSet>(new SvDataProvider().Open(file));
            Assert.Equal("roads", set.Name);
            Assert.Equal("city", set.ProjectName);
            Assert.Equal(new[] { 0.0, 0, 1024, 1024 }, new[] { set.Extent.MinX, set.Extent.MinY, set.Extent.MaxX, set.Extent.MaxY });
            Assert.Equal(Wkt, set.Projection.ToEsriString());

            // The extent straddles the four tiles: each fills one quarter of the bitmap.
            using (Bitmap bitmap = set.GetBitmap(new Extent(128, 640, 384, 896), new Size(256, 256)))
            {
                // Each level-2 tile is 256 units wide, split at x = 256 and y = 768, which is
                // bitmap pixel 128 both ways. Red, tile (2, 0, 0), is the top-left tile.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(60, 60).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(200, 60).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(60, 200).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(200, 200).ToArgb());
            }
            // Disposing the set releases its package reference.
            set.Dispose();
            Assert.Null(set.Velritix);
        }

        /// <summary>The messages a progress bar would show.</summary>
        class Messages : List<string>, IProgressHandler { public void Progress(string key, int percent, string message) => Add(message); }

        [Fact]
        public void AnOnlinePackageOpensThroughTheDataManager()
        {
            // An '@' in the folder name neither splits the name nor fails.
            string folder = Path.Combine(TestPackage.NewFolder(), "maps@2024");
            Directory.CreateDirectory(folder);
            string file = TestPackage.Create(Path.Combine(folder, "online.velritix"), Metadata("online"), (1, 0, 0, TestPackage.Png(Color.Red)));

            var messages = new Messages();
            var set = Assert.IsType<SvOnlineSet>(SvDataManager.DefaultDataManager.OpenVelritix(file, messages));
            // Progress reports a read message with the set's name, then an empty message.
            Assert.Equal(new[] { "读取 online...", "" }, messages);
            Assert.Null(set.ProjectName);
            Assert.Equal(1024, set.Extent.MaxY);
            // 512 units over 256 pixels is level 1, whose tile (0, 0) covers the whole extent.
            using (Bitmap bitmap = set.GetBitmap(new Extent(0, 512, 512, 1024), new Size(256, 256)))
            {
                // That one red tile covers x 0..512 and y 512..1024, so it fills the bitmap.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(128, 128).ToArgb());
            }
        }

        [Fact]
        public void AVectorPackageLoadsStoresAndReloadsItsFeatures()
        {
            var set = Assert.IsType<SvVectorSet>(new SvDataProvider().Open(VectorPackage("vector")));
            Assert.Equal(FeatureType.Point, set.FeatureType);
            Assert.Equal(new object[] { "a", "b", "c" }, set.Features.Select(f => f.DataRow["name"]).ToArray());
            // The extent comes from the loaded points a (10, 10) and c (500, 500).
            Assert.Equal(new[] { 10.0, 500 }, new[] { set.Extent.MinX, set.Extent.MaxY });

            // What the edit toolbar saves: indexes are positions in the store.
            IFeature added = new Feature(new Point(30, 30)) { DataRow = set.DataTable.NewRow() };
            added.DataRow["name"] = "d";
            set.Velritix.AddFeature(added);
            // Position 0 removes a. EditGeometry(0) then moves b, which now holds position 0, to
            // (40, 40).
            set.Velritix.RemoveAt(set.Features.IndexOf(set.Features[0]));
            set.Velritix.EditGeometry(0, new Point(40, 40));
            // A feature no longer in the list (position -1) removes nothing.
            set.Velritix.RemoveAt(-1);

            set.ReLoadFeatures(true);
            Assert.Equal(new object[] { "b", "c", "d" }, set.Features.Select(f => f.DataRow["name"]).ToArray());
            Assert.Equal(40, set.Features[0].Geometry.Coordinate.X);
            Assert.Equal(30, set.Features[2].Geometry.Coordinate.Y);
            // The added feature gets sp_id 4, one past the three stored rows.
            Assert.Equal(4, set.Features[2].DataRow["sp_id"]);
            Assert.Equal(set.Features.Count, set.DataTable.Rows.Count);

            // Only b at 40 and d at 30 fall in 0..100; c at 500 is left out.
            Assert.Equal(2, set.ReLoadFeaturesByExtent(new Extent(0, 0, 100, 100)));
            Assert.Equal(new object[] { "b", "d" }, set.Features.Select(f => f.DataRow["name"]).ToArray());
            Assert.Equal(1, set.ReLoadFeaturesByFilter("name = 'c'"));
            // The extent is rebuilt from the filtered features, so it now starts at c's 500.
            Assert.Equal(500, set.Extent.MinX);
        }

        [Fact]
        public void APackageTypeWithoutADataSetOpensAsNull()
        {
            string file = TestPackage.Create(Path.Combine(TestPackage.NewFolder(), "plan.velritix"), Metadata("dwg"));
            // "dwg" has no data set class, so both ways of opening it give null.
            Assert.Null(new SvDataProvider().Open(file));
            Assert.Null(DsVelritix.OpenVelritix(file));
        }
    }
}
