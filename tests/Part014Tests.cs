/*
 * Runs the built TileCreator program end to end on a shapefile, a TIFF with a world file and a
 * drawing file, then opens each package it writes to check the extent, the projection, rendered
 * pixel colours and which zoom levels hold tiles. Small helpers write the inputs and assert on
 * tiles and colours. Every run must exit with code 0, so the test of unhandled input can only look
 * for the package file being absent. The last test calls LayerConversion.OpenFile directly and
 * checks the feature set, the config type and field settings saved and reopened through a config
 * file.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Symbology;
using Lorvatra.Data;
using Lorvatra.Velritix;
using AttributesTable = NetTopologySuite.Features.AttributesTable;
using Feature = NetTopologySuite.Features.Feature;
using NetTopologySuite.Geometries;
using Xunit;
using ZalvaTia.DataProcess.Configs;
using ZalvaTia.DataProcess.Conversions;

namespace Lorvatra.Tests
{
    public class Part014Tests
    {
        /// <summary>
        /// WKT for UTM zone 50N on WGS 84, written beside every test shapefile; the first test
        /// reads its name back from the package's projection.
        /// </summary>
        const string Utm = "PROJCS[\"WGS_1984_UTM_Zone_50N\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],UNIT[\"Meter\",1.0]]";

        /// <summary>Runs the built TileCreator.exe under Mono, as a user would.</summary>
        static void TileCreator(string arguments)
        {
            // The executable is found next to the test assembly, via CodeBase turned into a local
            // path, and is quoted so folders with spaces stay one argument; the comma-separated
            // fields follow as written.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(Part014Tests).Assembly.CodeBase).LocalPath), "TileCreator.exe") + "\" " + arguments)
            {
                // Redirecting standard error needs UseShellExecute off.
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (var process = Process.Start(info))
            {
                // Error output is read to the end before waiting. Waiting first could hang once
                // the child fills the pipe buffer and blocks on writing.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // The captured error text becomes the failure message.
                Assert.True(process.ExitCode == 0, error);
            }
        }

        /// <summary>
        /// Each geometry gets a "name" attribute of "f" plus its index, so the second feature is
        /// "f1", which the last test checks.
        /// </summary>
        static string Shapefile(string folder, string name, params Geometry[] geometries)
        {
            string file = Path.Combine(folder, name + ".shp");
            var features = new Feature[geometries.Length];
            for (int i = 0; i < geometries.Length; i++)
                features[i] = new Feature(geometries[i], new AttributesTable { { "name", "f" + i } });
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(features, file, Utm);
            return file;
        }

        /// <summary>
        /// The ring returns to its first corner, which a polygon shell requires.
        /// </summary>
        static Polygon Box(double x0, double y0, double x1, double y1) =>
            new GeometryFactory().CreatePolygon(new[] { new Coordinate(x0, y0), new Coordinate(x0, y1), new Coordinate(x1, y1), new Coordinate(x1, y0), new Coordinate(x0, y0) });

        /// <summary>
        /// Asks every level from minLevel to maxLevel for tiles within the same bounds, 0, 0, 1000,
        /// 1000, and expects the next level to be empty, so the package stops exactly at maxLevel.
        /// </summary>
        static void AssertEveryLevelHasTiles(string package, int minLevel, int maxLevel)
        {
            using (var velritix = new BaseVelritix(package))
            {
                velritix.OpenConnection();
                for (int level = minLevel; level <= maxLevel; level++)
                    Assert.NotEmpty(new TileCollection(velritix.Connection, level, 0, 0, 1000, 1000));
                Assert.Empty(new TileCollection(velritix.Connection, maxLevel + 1, 0, 0, 1000, 1000));
                velritix.CloseConnection();
            }
        }

        /// <summary>
        /// Each channel may differ by up to 7 and alpha must exceed 240, which leaves room for
        /// resampling in the rendered tiles.
        /// </summary>
        static void AssertColor(Color expected, Color actual) =>
            Assert.True(System.Math.Abs(expected.R - actual.R) < 8 && System.Math.Abs(expected.G - actual.G) < 8 && System.Math.Abs(expected.B - actual.B) < 8 && actual.A > 240, expected + " != " + actual);

        [Fact]
        public void AShapefileBecomesAPackageThatShowsItsFeatures()
        {
            string folder = TestPackage.NewFolder();
            // The two boxes span x 0–400 and 600–800, both with y 0–800, leaving an empty strip
            // from 400 to 600.
            string source = Shapefile(folder, "fields", Box(0, 0, 400, 800), Box(600, 0, 800, 800));
            string package = Path.Combine(folder, "out", "fields.velritix");

            // 800 map units at 4 per pixel at level 0, halved per level: 1, 2x2 and 4x4 tiles.
            TileCreator(source + "," + package + ",key,fields,256,0,2,0,0,0,false,4");

            ISvDataSet dataSet = new SvDataProvider().Open(package);
            Assert.Equal(new[] { 0.0, 0, 800, 800 }, new[] { dataSet.Extent.MinX, dataSet.Extent.MinY, dataSet.Extent.MaxX, dataSet.Extent.MaxY });
            Assert.Equal("WGS_1984_UTM_Zone_50N", dataSet.Projection.Name);
            // 800 units over 200 pixels is 4 units per pixel. Pixel x 50 is map x 200, inside the
            // first box; 175 is 700, inside the second; 125 is 500, in the gap, so it must be
            // transparent.
            using (Bitmap bitmap = dataSet.GetBitmap(new Extent(0, 0, 800, 800), new Size(200, 200)))
            {
                AssertColor(new PolygonSymbolizer().GetFillColor(), bitmap.GetPixel(50, 100));
                AssertColor(new PolygonSymbolizer().GetFillColor(), bitmap.GetPixel(175, 100));
                Assert.Equal(0, bitmap.GetPixel(125, 100).A);
            }
            dataSet.Dispose();
            AssertEveryLevelHasTiles(package, 0, 2);
        }

        [Fact]
        public void AGeoTiffWithAWorldFileBecomesAPackageThatShowsItsPixels()
        {
            string folder = TestPackage.NewFolder();
            string source = Path.Combine(folder, "photo.tif");
            using (var image = new Bitmap(64, 64))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.FillRectangle(Brushes.Red, 0, 0, 32, 32);
                    graphics.FillRectangle(Brushes.Lime, 32, 0, 32, 32);
                    graphics.FillRectangle(Brushes.Blue, 0, 32, 32, 32);
                    graphics.FillRectangle(Brushes.Yellow, 32, 32, 32, 32);
                }
                image.Save(source, ImageFormat.Tiff);
            }
            // 10 map units per pixel; the top-left pixel's centre at (1005, 1995).
            File.WriteAllLines(Path.Combine(folder, "photo.tfw"), new[] { "10", "0", "0", "-10", "1005", "1995" });
            string package = Path.Combine(folder, "photo.velritix");

            TileCreator(source + "," + package + ",key,photo,256,0,1,0,0,0,false,10");

            ISvDataSet dataSet = new SvDataProvider().Open(package);
            // The corner is half a pixel out from the centre: 1005 − 5 = 1000 and 1995 + 5 = 2000.
            // Across 64 pixels of 10 units that gives 1640 and 1360.
            Assert.Equal(new[] { 1000.0, 1360, 1640, 2000 }, new[] { dataSet.Extent.MinX, dataSet.Extent.MinY, dataSet.Extent.MaxX, dataSet.Extent.MaxY });
            // 640 units over 64 pixels keeps 10 units per pixel, so (16, 16) is the centre of the
            // red quadrant.
            using (Bitmap bitmap = dataSet.GetBitmap(new Extent(1000, 1360, 1640, 2000), new Size(64, 64)))
            {
                AssertColor(Color.Red, bitmap.GetPixel(16, 16));
                AssertColor(Color.Lime, bitmap.GetPixel(48, 16));
                AssertColor(Color.Blue, bitmap.GetPixel(16, 48));
                AssertColor(Color.Yellow, bitmap.GetPixel(48, 48));
            }
            dataSet.Dispose();
            AssertEveryLevelHasTiles(package, 0, 1);

            // A 16-pixel border trimmed off, the tile grid moved 8 start-level pixels left and up.
            string trimmed = Path.Combine(folder, "trimmed.velritix");
            TileCreator(source + "," + trimmed + ",key,photo,256,0,1,16,8,8,false,10");
            dataSet = new SvDataProvider().Open(trimmed);
            // Trimming 16 pixels of 10 units moves every edge 160 inward: 1000 + 160 = 1160 and
            // 2000 − 160 = 1840.
            Assert.Equal(new[] { 1160.0, 1520, 1480, 1840 }, new[] { dataSet.Extent.MinX, dataSet.Extent.MinY, dataSet.Extent.MaxX, dataSet.Extent.MaxY });
            MetadataInfo metadata = ((SvImageSet)dataSet).Velritix.MetadataInfo;
            // The 8-pixel shift moves the origin 80 units out from the trimmed corner: 1160 − 80 =
            // 1080 and 1840 + 80 = 1920.
            Assert.Equal(new[] { 1080.0, 1920 }, new[] { metadata.OriginX, metadata.OriginY });
            // 320 units over 32 pixels: (8, 8) is map (1240, 1760) in the red quadrant, and (24,
            // 24) is (1400, 1600) in the yellow one.
            using (Bitmap bitmap = dataSet.GetBitmap(new Extent(1160, 1520, 1480, 1840), new Size(32, 32)))
            {
                AssertColor(Color.Red, bitmap.GetPixel(8, 8));
                AssertColor(Color.Yellow, bitmap.GetPixel(24, 24));
            }
            dataSet.Dispose();

            // 16-pixel tiles from 23 down to 5.75 map units per pixel: every tile pixel the raster
            // covers is opaque, also along the tiles' inner edges (the raster's own outer edge,
            // one pixel wide, fades: Mono's scaling takes in the transparent pixels beyond it).
            string small = Path.Combine(folder, "small.velritix");
            TileCreator(source + "," + small + ",key,photo,16,0,2,0,0,0,false,23");
            // Level l has 23 / 2^l units per pixel. A pixel counts as inside when it is not the
            // first and the pixel after it still ends within 640 units. At level 0 that is pixels
            // 1 to 25: (25 + 2) × 23 = 621 ≤ 640, but 26 gives 644.
            bool Inside(int pixel, int level) => pixel > 0 && (pixel + 2) * 23 <= 640 << level;
            using (var velritix = new BaseVelritix(small))
            {
                velritix.OpenConnection();
                // Every tile blob is decoded as an image, and each of its 16 × 16 pixels is mapped
                // to a raster pixel through the tile's column and row. Only pixels inside on both
                // axes must be fully opaque.
                for (int level = 0; level <= 2; level++)
                    foreach (Tile tile in new TileCollection(velritix.Connection, level, 0, 0, 1000, 1000))
                        using (var bitmap = new Bitmap(new MemoryStream(tile.buffer)))
                            for (int x = 0; x < 16; x++)
                                for (int y = 0; y < 16; y++)
                                    if (Inside(tile.col * 16 + x, level) && Inside(tile.row * 16 + y, level))
                                        Assert.True(bitmap.GetPixel(x, y).A == 255, level + "/" + tile.col + "/" + tile.row + " " + x + "," + y + ": " + bitmap.GetPixel(x, y).A);
                velritix.CloseConnection();
            }
        }

        [Fact]
        public void ADrawingRunsThroughTheCadStandInToAPackageOfItsLimits()
        {
            // A folder with a space: unquoted, the paths reach the program split into several arguments.
            string folder = Directory.CreateDirectory(Path.Combine(TestPackage.NewFolder(), "my plans")).FullName;
            string source = Path.Combine(folder, "plan.dwg");
            // Writes twelve bytes: six ASCII characters followed by six zero bytes.
            File.WriteAllBytes(source, System.Text.Encoding.ASCII.GetBytes("AC1015\0\0\0\0\0\0"));
            string package = Path.Combine(folder, "plan.velritix");

            // At 0.05 units per pixel the 12 × 9 extent is 240 × 180 pixels at level 0, which fits
            // in one 256-pixel tile.
            TileCreator(source + "," + package + ",key,plan,256,0,1,0,0,0,false,0.05");

            ISvDataSet dataSet = new SvDataProvider().Open(package);
            Assert.Equal(new[] { 0.0, 0, 12, 9 }, new[] { dataSet.Extent.MinX, dataSet.Extent.MinY, dataSet.Extent.MaxX, dataSet.Extent.MaxY });
            dataSet.Dispose();
            AssertEveryLevelHasTiles(package, 0, 1);
        }

        [Fact]
        public void InputTheProgramDoesNotHandleWritesNothing()
        {
            string folder = TestPackage.NewFolder();
            string source = Shapefile(folder, "roads", Box(0, 0, 10, 10));
            string package = Path.Combine(folder, "roads.velritix");
            string png = Path.Combine(folder, "photo.png");
            File.Copy(source, png);

            // Eleven fields; the doc example's form with the program name first and a trailing
            // comma (fourteen fields); an extension no converter takes.
            TileCreator(source + "," + package + ",key,roads,256,0,1,0,0,0,false");
            TileCreator("TileCreator," + source + "," + package + ",key,roads,256,0,1,0,0,0,false,1,");
            TileCreator(png + "," + package + ",key,roads,256,0,1,0,0,0,false,1");
            // Each of the three runs above had to exit with code 0, so input the program does not
            // handle must end normally and leave no package behind.
            Assert.False(File.Exists(package));
        }

        [Fact]
        public void OpenFileGivesTheFeaturesAndTheConfigOfTheirKind()
        {
            string folder = TestPackage.NewFolder();
            string polygons = Shapefile(folder, "parcels", Box(0, 0, 1, 1), Box(2, 2, 3, 3));
            string points = Shapefile(folder, "wells", new GeometryFactory().CreatePoint(new Coordinate(5, 5)));

            // The second argument is null, and the result is cast because the test expects a
            // feature conversion for a shapefile.
            var conversion = (IFeatureConversion)LayerConversion.OpenFile(polygons, null);
            Assert.Equal(2, conversion.Layer.DataSet.Features.Count);
            Assert.Equal("f1", conversion.Layer.DataSet.Features[1].DataRow["name"]);
            Assert.IsAssignableFrom<IPolygonConfig>(conversion.Config);
            // The config holds the same symbolizer instance as the layer, not a copy.
            Assert.Same(conversion.Layer.Symbolizer, conversion.Config.Symbolizer);
            Assert.Equal(polygons, conversion.Config.LayerPath);

            conversion = (IFeatureConversion)LayerConversion.OpenFile(points, null);
            Assert.Equal(FeatureType.Point, conversion.Layer.DataSet.FeatureType);
            Assert.IsAssignableFrom<IPointConfig>(conversion.Config);
            Assert.IsAssignableFrom<IPointSymbolizer>(conversion.Layer.Symbolizer);

            // Passing the .dbf of the same shapefile yields null rather than a conversion.
            Assert.Null(LayerConversion.OpenFile(Path.ChangeExtension(points, ".dbf"), null));

            // The configuration lists the file's fields; a caption and a domain set on one come back
            // into a fresh conversion of the same file.
            string lots = Path.Combine(folder, "lots.shp");
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new Feature(Box(0, 0, 1, 1), new AttributesTable { { "kind", "road" }, { "owner", "city" }, { "area", 1.5 } }) }, lots, Utm);
            var config = ((IFeatureConversion)LayerConversion.OpenFile(lots, null)).Config;
            // Field configs follow the attribute order in the file, with the string and double
            // types carried over.
            Assert.Equal(new[] { "kind String", "owner String", "area Double" }, config.FieldConfigs.Select(x => x.Name + " " + x.FieldType.Name));
            config.FieldConfigs[0].Caption = "类型";
            config.FieldConfigs[0].FieldDomains.Add(new FieldDomain { Name = "road" });
            // The config is saved to a separate file, then loaded into the config of a freshly
            // opened conversion. The caption and the single domain must come back there.
            config.SaveAs(Path.Combine(folder, "lots.config"));
            config = ((IFeatureConversion)LayerConversion.OpenFile(lots, null)).Config;
            config.Open(Path.Combine(folder, "lots.config"));
            Assert.Equal(("类型", "road"), (config.FieldConfigs[0].Caption, config.FieldConfigs[0].FieldDomains.Single().Name));
        }
    }
}
