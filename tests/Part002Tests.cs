/*
 * Checks the web-map tile layer: provider requests turn a column, row and level into a URL, and
 * the catalogue maps display names to providers. TileManager chooses a zoom level, then fetches
 * every tile under a view and stitches the tiles into one bitmap. A provider keeps fetched tiles
 * in a file cache. Tile sources receive fetch functions that record, count or fail requests, and
 * the Google tiles are fetched through a loopback proxy that answers each request itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BruTile;
using BruTile.Cache;
using BruTile.PreDefined;
using BruTile.Web;
using Lorvatra.Data.WebMap;
using NetTopologySuite.Geometries;
using Xunit;

namespace Lorvatra.Tests
{
    public class Part002Tests
    {
        /// <summary>
        /// The level id is the level number as a string, the same key that schema resolutions use,
        /// for example "16".
        /// </summary>
        static TileInfo Tile(int col, int row, int level) => new TileInfo { Index = new TileIndex(col, row, level.ToString()) };

        static string Url(IRequest request, int col, int row, int level) => request.GetUri(Tile(col, row, level)).AbsoluteUri;

        [Fact]
        public void EachRequestBuildsItsProvidersTileUrl()
        {
            // Amap: host |col| % 4 + 1, rows counted downward.
            Assert.Equal("http://webrd03.is.autonavi.com/appmaptile?lang=zh_cn&size=1&scale=1&style=7&x=6&y=3&z=5", Url(new AmapRequest(AmapMapType.Map), 6, 3, 5));
            // Column −5 gives |−5| % 4 + 1 = 2, hence webst02; the negative column itself is
            // written unchanged.
            Assert.Equal("http://webst02.is.autonavi.com/appmaptile?style=6&x=-5&y=3&z=5", Url(new AmapRequest(AmapMapType.Satellite), -5, 3, 5));
            // Baidu counts from the centre (n = 3 * 2^(level - 3)) and writes negatives as M.
            Assert.Equal("http://online0.map.bdimg.com/tile/?qt=tile&x=M2&y=M2&z=5&styles=pl&udt=20150605&scaler=1", Url(new BaiDuRequest(BaiDuMapType.Map), 10, 13, 5));
            // At level 5, n = 12, x = col − n and y = n − row − 1. Column 10 and row 13 give −2
            // and −2 (M2, M2); column 13 and row 0 give 1 and 11.
            Assert.Equal("http://shangetu3.map.bdimg.com/it/u=x=1;y=11;z=5;v=009;type=sate&fm=46&udt=20150601", Url(new BaiDuRequest(BaiDuMapType.Satellite), 13, 0, 5));
            // Tencent flips the row (2^level - row - 1) and files image tiles in folders of 16.
            Assert.Equal("http://p0.map.gtimg.com/sateTiles/5/1/1/20_28.jpg", Url(new TencentRequest(TencentMapType.Satellite), 20, 3, 5));
            // Row 3 at level 5 flips to 2^5 − 3 − 1 = 28. The image path's folders are 20 / 16 = 1
            // and 28 / 16 = 1.
            Assert.Equal("http://rt1.map.gtimg.com/tile?z=5&x=21&y=28&styleid=1&version=100", Url(new TencentRequest(TencentMapType.Roads), 21, 3, 5));
            // TianDiTu: host |col| % 8.
            Assert.Equal("http://t1.tianditu.com/DataServer?T=vec_c&x=9&y=2&l=3", Url(new TianDiTuRequest(TianDiTuMapType.Map), 9, 2, 3));
            // Column 9 gives 9 % 8 = 1, hence t1. The place-name layer uses WMTS parameters, and
            // its TileRow is the unflipped row.
            Assert.Equal("http://t1.tianditu.cn/cia_c/wmts?service=wmts&request=GetTile&version=1.0.0&LAYER=cia&tileMatrixSet=c&TileMatrix=3&TileRow=2&TileCol=9&style=default&format=tiles", Url(new TianDiTuRequest(TianDiTuMapType.PlaceName), 9, 2, 3));
            // Chongqing and Sichuan: one host, path level/row/col.
            Assert.Equal("http://www.digitalcq.com/RemoteRest/services/CQMap_VEC/MapServer/tile/7/40/200", Url(new TianDiTuCQRequest(TianDiTuCQMapType.Map), 200, 40, 7));
            Assert.Equal("http://www.scgis.net.cn/iMap/iMapServer/DefaultRest/services/newtiandituDOM_SCANN/tile/7/40/200?returnTipTile=false&token=YOUR_TOKEN", Url(new TianDiTuSCRequest(TianDiTuSCMapType.Roads), 200, 40, 7));
            // Google: host |col| % 4.
            Assert.Equal("http://mt1.google.cn/vt/lyrs=h&hl=zh-CN&gl=cn&x=5&y=6&z=4", Url(new MyGoogleRequest(GoogleMapType.GoogleLabels), 5, 6, 4));
        }

        [Fact]
        public void TheCatalogueGivesAProviderForADisplayName()
        {
            // A provider from the catalogue prints as its display name and caches to files.
            var amap = Assert.IsType<BrutileServiceProvider>(CommonTileSources.Create("高德影像"));
            Assert.Equal("高德影像", amap.ToString());
            Assert.IsType<AmapTileSource>(amap.TileSource);
            Assert.IsType<FileCache>(amap.TileCache);
            Assert.IsType<TencentTileSource>(((BrutileServiceProvider)CommonTileSources.Create("腾讯地形")).TileSource);
            // The Sichuan map keeps levels 7 to 17, its imagery 3 to 18: the type reaches the source.
            var scMap = new TileManager(CommonTileSources.Create("天地图四川地图"));
            var scImage = new TileManager(CommonTileSources.Create("天地图四川影像"));
            var view = new Envelope(100, 101, 30, 31);
            // A one-pixel device over a one-unit view yields the lowest level of each range: 7 for
            // the map and 3 for the imagery. This shows that the two names reach sources with
            // different level ranges.
            Assert.Equal(7, scMap.GetBestFitZoomLevel(view, new Rectangle(0, 0, 1, 1)));
            Assert.Equal(3, scImage.GetBestFitZoomLevel(view, new Rectangle(0, 0, 1, 1)));

            // An unknown display name gives null rather than throwing.
            Assert.Null(CommonTileSources.Create("no such map"));
            // Google road map, imagery and labels fetch their lyrs tiles, here over a loopback proxy.
            byte[] png = TestPackage.Png(Color.Blue);
            // Port 0 lets the system choose a free port. The listener serves exactly three
            // connections and records each request line; because requests arrive as proxy
            // requests, each line carries the full tile URL.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            var asked = new List<string>();
            Task.Run(() =>
            {
                for (int i = 0; i < 3; i++)
                    using (var client = proxy.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream);
                        asked.Add(reader.ReadLine());
                        // This skips the header lines up to the blank line that ends them, before
                        // the reply is written.
                        while (reader.ReadLine() != "") { }
                        var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + png.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(png, 0, png.Length);
                    }
            });
            // The system proxy is saved and put back in finally, so later tests fetch without the
            // loopback proxy.
            var systemProxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)proxy.LocalEndpoint).Port);
            try
            {
                // Each Google provider must return the proxy's PNG bytes unchanged for tile (5, 6,
                // 4).
                foreach (var name in new[] { "谷歌地图", "谷歌影像", "谷歌标注" })
                    Assert.Equal(png, ((BrutileServiceProvider)CommonTileSources.Create(name)).TileSource.Provider.GetTile(Tile(5, 6, 4)));
            }
            finally { WebRequest.DefaultWebProxy = systemProxy; proxy.Stop(); }
            // The order matches the order of the names because the fetches run one after another,
            // and the listener accepts them one at a time.
            Assert.Equal(new[] { "GET http://mt1.google.cn/vt/lyrs=m&hl=zh-CN&gl=cn&x=5&y=6&z=4 HTTP/1.1", "GET http://mt1.google.cn/maps/vt?lyrs=s%40692&hl=zh-Hans-CN&gl=CN&&x=5&y=6&z=4 HTTP/1.1", "GET http://mt1.google.cn/vt/lyrs=h&hl=zh-CN&gl=cn&x=5&y=6&z=4 HTTP/1.1" }, asked);
            Assert.Equal(21, CommonTileSources.TileSourcePairs.Count);
        }

        [Fact]
        public void GetTilesFetchesEveryTileOfTheViewAndStitchesThem()
        {
            // Amap level 16: 2.3887 units per pixel, 611.5 units per tile.
            var schema = new AmapSchema(AmapMapType.Map);
            // One tile is 256 pixels, so 2.3887 × 256 ≈ 611.5 units.
            double size = schema.Resolutions["16"].UnitsPerPixel * 256;
            const int col0 = 53000, row0 = 26000;
            var tiles = new Dictionary<string, byte[]>();
            for (int c = 0; c < 4; c++)
                for (int r = 0; r < 2; r++)
                    tiles["x=" + (col0 + c) + "&y=" + (row0 + r) + "&z=16"] = TestPackage.Png(Color.FromArgb(255, 10 + 40 * c, 10 + 40 * r, 200));
            var asked = new ConcurrentBag<string>();
            Func<Uri, byte[]> fetch = uri =>
            {
                asked.Add(uri.Host + uri.Query);
                // The tile at column col0 + 1, row row0 + 1 fails, so the result must hold null
                // there instead of aborting.
                if (uri.Query.Contains("x=" + (col0 + 1) + "&y=" + (row0 + 1) + "&")) throw new IOException("tile lost");
                return tiles.Single(t => uri.Query.Contains(t.Key)).Value;
            };
            var source = new AmapTileSource(new AmapRequest(AmapMapType.Map), new NullCache(), fetch);
            var manager = new TileManager(new BrutileServiceProvider("amap", source, new NullCache()));

            // 1536 units over 512 pixels is 3 units per pixel: level 16 is the coarsest finer one.
            double minX = schema.OriginX + size * (col0 + 0.5), maxY = schema.OriginY - size * (row0 + 0.2);
            // The view starts half a tile into col0 and spans 1536 / 611.5 ≈ 2.5 tiles, reaching
            // column col0 + 3. Vertically it runs from 0.2 to 0.2 + 700 / 611.5 ≈ 1.35 tiles below
            // row0's top, so the view covers 4 × 2 = 8 tiles. Over 512 × 256 pixels, the larger
            // ratio is 1536 / 512 = 3, and level 16 (2.39) is finer while level 15 (4.78) is not.
            var view = new Envelope(minX, minX + 1536, maxY - 700, maxY);
            Tiles result = manager.GetTiles(view, new Rectangle(0, 0, 512, 256));

            Assert.Equal(8, asked.Count);
            // Column 53001 gives 53001 % 4 + 1 = 2, hence webrd02.
            Assert.Contains("webrd02.is.autonavi.com?lang=zh_cn&size=1&scale=1&style=7&x=53001&y=26000&z=16", asked);
            Assert.Equal(4, result.Bitmaps.GetLength(0));
            Assert.Equal(2, result.Bitmaps.GetLength(1));
            Assert.Null(result.Bitmaps[1, 1]);
            // Bitmaps is indexed [column, row]. Tile [3, 1] was coloured 10 + 40 × 3 = 130 and 10
            // + 40 × 1 = 50.
            Assert.Equal(Color.FromArgb(255, 130, 50, 200), result.Bitmaps[3, 1].GetPixel(5, 5));
            // Tile bounds come from the schema origin: columns run right from OriginX and rows run
            // down from OriginY, one tile size each.
            Assert.Equal(schema.OriginX + size * col0, result.TopLeftTile.MinX, 6);
            Assert.Equal(schema.OriginY - size * row0, result.TopLeftTile.MaxY, 6);
            Assert.Equal(schema.OriginX + size * (col0 + 4), result.BottomRightTile.MaxX, 6);
            Assert.Equal(schema.OriginY - size * (row0 + 2), result.BottomRightTile.MinY, 6);

            using (Bitmap whole = TileManager.StitchTiles(result.Bitmaps, 100))
            {
                // Four columns by two rows of 256-pixel tiles make 1024 × 512. Pixel (517, 261)
                // lies in tile [2, 1] (red 90), and the failed tile [1, 1] stays fully
                // transparent.
                Assert.Equal(new Size(1024, 512), whole.Size);
                Assert.Equal(Color.FromArgb(255, 10, 10, 200), whole.GetPixel(5, 5));
                Assert.Equal(Color.FromArgb(255, 90, 50, 200), whole.GetPixel(2 * 256 + 5, 256 + 5));
                Assert.Equal(0, whole.GetPixel(256 + 5, 256 + 5).A);
            }
            using (Bitmap faded = TileManager.StitchTiles(result.Bitmaps, 50))
                Assert.InRange(faded.GetPixel(5, 5).A, 120, 135);
        }

        [Fact]
        public void TheZoomLevelIsTheCoarsestFinerThanTheViewAndElseTheFinest()
        {
            var manager = new TileManager(new BrutileServiceProvider("baidu", new BaiDuTileSource(BaiDuMapType.Map), new NullCache()));
            var pixels = new Rectangle(0, 0, 100, 100);
            // Baidu: level 3 is 32768 units per pixel, level 18 is 1.
            Assert.Equal(3, manager.GetBestFitZoomLevel(new Envelope(0, 1e8, 0, 1e8), pixels));
            Assert.Equal(10, manager.GetBestFitZoomLevel(new Envelope(0, 30000, 0, 1), pixels));
            Assert.Equal(18, manager.GetBestFitZoomLevel(new Envelope(0, 50, 0, 1), pixels));
        }

        [Fact]
        public void GetBitmapKeepsFetchedTilesInTheFileCache()
        {
            string folder = TestPackage.NewFolder();
            int fetched = 0;
            byte[] png = TestPackage.Png(Color.Red);
            var source = new TencentTileSource(new TencentRequest(TencentMapType.Map), new NullCache(), uri => { fetched++; return png; });
            // The empty format leaves cached files without an extension, so the tile is stored at
            // folder/level/column/row.
            var provider = new BrutileServiceProvider("tencent", source, new FileCache(folder, "", TimeSpan.FromDays(30)));

            Assert.Equal(Color.FromArgb(255, 255, 0, 0), provider.GetBitmap(3, 4, null, 5).GetPixel(1, 1));
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "5", "3", "4")));
            // The second call is served from the file cache, which the fetch count of one
            // confirms.
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), provider.GetBitmap(3, 4, null, 5).GetPixel(1, 1));
            Assert.Equal(1, fetched);

            var failing = new BrutileServiceProvider("tencent", new TencentTileSource(new TencentRequest(TencentMapType.Map), new NullCache(), uri => throw new IOException("offline")), new NullCache());
            // When the fetch throws, GetBitmap still returns a 256 × 256 bitmap instead of passing
            // the error on.
            Assert.Equal(new Size(256, 256), failing.GetBitmap(3, 4, null, 5).Size);
        }
    }
}
