/*
 * Maps a set of named web tile sources to ServiceProvider instances. A caller passes either a
 * display name, which Create(string) resolves to a CommonTileSourceType through the
 * TileSourcePairs table, or the type itself. Create(CommonTileSourceType) then picks the matching
 * BruTile tile source and wraps it, together with a file cache, in a BrutileServiceProvider. The
 * display text serves as the lookup key, the provider name and the cache folder name, so changing
 * a Text value also moves that source's cache. Both overloads return null instead of throwing when
 * nothing matches.
 */
using BruTile;
using BruTile.Cache;
using BruTile.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Lorvatra.Data.WebMap
{
    /// <summary>
    /// Links one tile source type to the text that is shown for it and used to look it up.
    /// </summary>
    public struct TileSourcePair
    {
        public CommonTileSourceType Type { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// BruTile 扩展的地图源
    /// </summary>
    public static class CommonTileSources
    {
        /// <summary>
        /// Builds a new 21-entry list on every read, so a caller can change the returned list
        /// without affecting later reads, and each lookup in Create allocates a fresh list. All the
        /// texts are distinct, so a name matches at most one entry.
        /// </summary>
        public static List<TileSourcePair> TileSourcePairs
        {
            get
            {
                return new List<TileSourcePair>()
                {
                    new TileSourcePair(){Type=CommonTileSourceType.AmapMap,Text="高德地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.AmapRoads,Text="高德路网"},
                    new TileSourcePair(){Type=CommonTileSourceType.AmapSatellite,Text="高德影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.BaiduMap,Text="百度地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.BaiduRoads,Text="百度路网"},
                    new TileSourcePair(){Type=CommonTileSourceType.BaiduSatellite,Text="百度影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.GoogleLabels, Text="谷歌标注"},
                    new TileSourcePair(){Type=CommonTileSourceType.GoogleMap,Text="谷歌地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.GoogleSatellite,Text="谷歌影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.GoogleTerrain,Text="谷歌地形"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldBoundary,Text="天地图境界"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldMap,Text="天地图地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldPlaceName,Text="天地图地名"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldSatellite,Text="天地图影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldSCMap,Text="天地图四川地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldSCRoads,Text="天地图四川路网"},
                    new TileSourcePair(){Type=CommonTileSourceType.MapWorldSCSatellite,Text="天地图四川影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.TencentMap,Text="腾讯地图"},
                    new TileSourcePair(){Type=CommonTileSourceType.TencentRoads,Text="腾讯路网"},
                    new TileSourcePair(){Type=CommonTileSourceType.TencentSatellite,Text="腾讯影像"},
                    new TileSourcePair(){Type=CommonTileSourceType.TencentTerrain,Text="腾讯地形"},
                };
            }
        }

        /// <summary>
        /// Looks for an exact, case-sensitive match of the display text. An unknown or null name
        /// leaves the result null rather than throwing.
        /// </summary>
        public static ServiceProvider Create(string name)
        {
            ServiceProvider serviceProvider = null;
            // Where is deferred, so Count and First each run the filter again over the single list
            // captured on this line.
            var ts = TileSourcePairs.Where(x => x.Text == name);
            if (ts.Count() > 0)
            {
                var type = ts.First().Type;
                // Calls the type overload, which looks up the display text again for the cache
                // folder and the provider name.
                serviceProvider = Create(type);
            }
            return serviceProvider;
        }

        /// <summary>
        /// Returns null for any type without a case in the switch below, even when the type has a
        /// display entry, such as GoogleTerrain.
        /// </summary>
        public static ServiceProvider Create(CommonTileSourceType commonTileSourceType)
        {
            ServiceProvider serviceProvider = null;
            ITileSource tileSource = null;
            // The display text becomes the provider name and the cache subfolder. For example,
            // AmapMap gives a folder named 高德地图 under TileCache in the roaming application data
            // folder.
            var name = TileSourcePairs.Where(x => x.Type == commonTileSourceType).Select(x => x.Text).FirstOrDefault();
            // Building the cache is deferred in a lambda, so no FileCache is created for a type
            // that falls through the switch. The cache is given a TimeSpan of 30 days.
            Func<ITileCache<byte[]>> createTileCache = () => new FileCache(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TileCache", name), "", new TimeSpan(30, 0, 0, 0));
            switch (commonTileSourceType)
            {
                case CommonTileSourceType.AmapMap:
                    tileSource = new AmapTileSource(AmapMapType.Map);
                    break;
                case CommonTileSourceType.AmapRoads:
                    tileSource = new AmapTileSource(AmapMapType.Roads);
                    break;
                case CommonTileSourceType.AmapSatellite:
                    tileSource = new AmapTileSource(AmapMapType.Satellite);
                    break;
                case CommonTileSourceType.BaiduMap:
                    tileSource = new BaiDuTileSource(BaiDuMapType.Map);
                    break;
                case CommonTileSourceType.BaiduRoads:
                    tileSource = new BaiDuTileSource(BaiDuMapType.Roads);
                    break;
                case CommonTileSourceType.BaiduSatellite:
                    tileSource = new BaiDuTileSource(BaiDuMapType.Satellite);
                    break;
                case CommonTileSourceType.GoogleMap:
                    tileSource = new MyGoogleTileSource(GoogleMapType.Normal);
                    break;
                case CommonTileSourceType.GoogleSatellite:
                    tileSource = new MyGoogleTileSource(GoogleMapType.GoogleTerrain);
                    break;
                case CommonTileSourceType.GoogleLabels:
                    tileSource = new MyGoogleTileSource(GoogleMapType.GoogleLabels);
                    break;
                case CommonTileSourceType.MapWorldBoundary:
                    tileSource = new TianDiTuTileSource(TianDiTuMapType.Boundary);
                    break;
                case CommonTileSourceType.MapWorldMap:
                    tileSource = new TianDiTuTileSource(TianDiTuMapType.Map);
                    break;
                case CommonTileSourceType.MapWorldPlaceName:
                    tileSource = new TianDiTuTileSource(TianDiTuMapType.PlaceName);
                    break;
                case CommonTileSourceType.MapWorldSatellite:
                    tileSource = new TianDiTuTileSource(TianDiTuMapType.Satellite);
                    break;
                case CommonTileSourceType.MapWorldSCMap:
                    tileSource = new TianDiTuSCTileSource(TianDiTuSCMapType.Map);
                    break;
                case CommonTileSourceType.MapWorldSCRoads:
                    tileSource = new TianDiTuSCTileSource(TianDiTuSCMapType.Roads);
                    break;
                case CommonTileSourceType.MapWorldSCSatellite:
                    tileSource = new TianDiTuSCTileSource(TianDiTuSCMapType.Satellite);
                    break;
                case CommonTileSourceType.TencentMap:
                    tileSource = new TencentTileSource(TencentMapType.Map);
                    break;
                case CommonTileSourceType.TencentRoads:
                    tileSource = new TencentTileSource(TencentMapType.Roads);
                    break;
                case CommonTileSourceType.TencentSatellite:
                    tileSource = new TencentTileSource(TencentMapType.Satellite);
                    break;
                case CommonTileSourceType.TencentTerrain:
                    tileSource = new TencentTileSource(TencentMapType.Terrain);
                    break;
            }
            // The lambda runs only here, once per call, so each successful call builds its own
            // FileCache over the same folder for that name.
            if (tileSource != null)
            {
                serviceProvider = new BrutileServiceProvider(name, tileSource, createTileCache());
            }
            return serviceProvider;
        }
    }
}
