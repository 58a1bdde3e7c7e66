/*
 * Opens an image package and checks its metadata, resolution levels, tile index range and tiles,
 * plus its images and map tables through both BaseVelritix and BaseVelritix_bak. Resolution lookup
 * is checked to clamp to the first and last levels, and a byte-for-byte copy saved under another
 * file name is expected to fail to open.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Lorvatra.Safety;
using Lorvatra.Velritix;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part009Tests
    {
        /// <summary>
        /// lods lists three levels whose second value is read as the resolution, 4, 2 and 1; tiles
        /// are 256 pixels, and rows count down from originy 1024.
        /// </summary>
        static Dictionary<string, string> ImageMetadata() => new Dictionary<string, string>
        {
            { "type", "image" }, { "name", "test" },
            { "xmin", "0" }, { "ymin", "0" }, { "xmax", "1024" }, { "ymax", "1024" },
            { "originx", "0" }, { "originy", "1024" },
            { "lods", "[[0,4,1],[1,2,1],[2,1,1]]" }, { "tilesize", "256" },
        };

        [Fact]
        public void OpensAPackageAndReadsItsMetadataAndTiles()
        {
            string file = Path.Combine(TestPackage.NewFolder(), "image.velritix");
            // Two tiles are stored at level 1 and one at level 2.
            TestPackage.Create(file, ImageMetadata(), (1, 0, 0, new byte[] { 1 }), (1, 1, 1, new byte[] { 2 }), (2, 0, 0, new byte[] { 3 }));
            using (var connection = new SQLiteConnection(string.Format("Data Source = {0}", file)))
            {
                connection.SetPassword(VelritixManagement.GetPassWords(file));
                connection.Open();
                // The images and map tables are added through a passworded connection of the
                // test's own before the package opens the file.
                TestPackage.Execute(connection, "CREATE TABLE images (name TEXT, data BLOB); INSERT INTO images VALUES ('a.png', x'01')");
                TestPackage.Execute(connection, "CREATE TABLE map (name TEXT, renderer TEXT); INSERT INTO map VALUES ('test', '{}')");
            }

            Assert.Equal(VelritixType.image, BaseVelritix.GetVelritixType(file));
            using (var package = new BaseVelritix(file))
            {
                MetadataInfo info = package.MetadataInfo;
                Assert.Equal(VelritixType.image, info.VelritixType);
                Assert.Equal(1024, info.XMax);
                Assert.Equal(1024, info.OriginY);
                Assert.Equal(3, info.GetResolutionInfos().Count);

                // 2.9 lies nearer 2 than 4, so level 1 is chosen; rows count down from originy.
                ResolutionInfo fixedInfo = info.GetFixedResolutionInfo(2.9);
                Assert.Equal(1, fixedInfo.level);
                int colStart = 0, rowStart = 0, colEnd = 0, rowEnd = 0;
                // At level 1 a 256-px tile spans 512 units; x 0 to 511 stays in column 0, while
                // rows count down from 1024: (1024 − 511) / 512 gives row 1 and (1024 − 0) / 512
                // gives row 2.
                info.GetFixedIndex(0, 0, 511, 511, fixedInfo, ref colStart, ref rowStart, ref colEnd, ref rowEnd);
                Assert.Equal(new[] { 0, 1, 0, 2 }, new[] { colStart, rowStart, colEnd, rowEnd });

                package.OpenConnection();
                var tiles = new TileCollection(package.Connection, fixedInfo.level, 0, 0, 1, 1);
                Assert.Equal(1, package.ImagesTable.GetCount(null));
                Assert.Equal("test", package.MapTable.GetDatas().Rows[0]["name"]);
                package.CloseConnection();
                // The count is checked after CloseConnection, so the collection is expected to
                // hold the tiles it read while the connection was open.
                Assert.Equal(2, tiles.Count);
                Assert.Equal(new byte[] { 2 }, tiles.Find(t => t.col == 1).buffer);
            }
            using (var package = new BaseVelritix_bak(file))
            {
                package.OpenConnection();
                Assert.Equal(1, package.ImagesTable.GetCount(null));
                Assert.Equal("test", package.MapTable.GetDatas().Rows[0]["name"]);
                package.CloseConnection();
            }
        }

        [Fact]
        public void ResolutionsOutsideTheLevelsAreClampedToTheEnds()
        {
            var info = new MetadataInfo { Lods = "[[0,4,1],[1,2,1],[2,1,1]]" };
            Assert.Equal(0, info.GetFixedResolutionInfo(100).level);
            Assert.Equal(2, info.GetFixedResolutionInfo(0.1).level);
            // 1.4 is nearer 1 than 2, so level 2; values past either end take the end level.
            Assert.Equal(2, info.GetFixedResolutionInfo(1.4).level);
        }

        [Fact]
        public void ACopyUnderAnotherNameCannotBeOpened()
        {
            string folder = TestPackage.NewFolder();
            string file = TestPackage.Create(Path.Combine(folder, "first.velritix"), ImageMetadata());
            string copy = Path.Combine(folder, "second.velritix");
            File.Copy(file, copy);

            Exception error = Assert.ThrowsAny<Exception>(() => new BaseVelritix(copy));
            // The error message starts with a fixed prefix holding the copy's path.
            Assert.StartsWith(string.Format("打开‘{0}’失败！错误信息：", copy), error.Message);
        }
    }
}
