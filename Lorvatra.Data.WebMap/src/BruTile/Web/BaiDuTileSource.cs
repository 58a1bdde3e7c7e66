/*
 * Wires a BaiDuRequest into a WebTileProvider with a BaiDuSchema. That schema takes no map type,
 * so all Baidu layers share one grid. The shorter constructors pass a NullCache and no fetch
 * delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class BaiDuTileSource: TileSource
    {
        public BaiDuTileSource(BaiDuMapType mapType)
            : this(new BaiDuRequest(mapType), new NullCache(), null)
        {

        }

        public BaiDuTileSource(BaiDuRequest request)
            : this(request, new NullCache(), null)
        { }

        public BaiDuTileSource(BaiDuRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
            : base(new WebTileProvider(request, persistentCache, fetchTile), new BaiDuSchema())
        { }
    }
}
