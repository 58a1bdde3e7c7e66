/*
 * Wires a TencentRequest into a WebTileProvider with a TencentSchema. That schema takes no map
 * type, so all four layers share one grid. The shorter constructors pass a NullCache and no fetch
 * delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class TencentTileSource: TileSource
    {
        public TencentTileSource(TencentMapType mapType)
            : this(new TencentRequest(mapType), new NullCache(), null)
        {

        }

        public TencentTileSource(TencentRequest request)
            : this(request, new NullCache(), null)
        { }

        public TencentTileSource(TencentRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
			: base(new WebTileProvider(request, persistentCache, fetchTile), new TencentSchema())
			{ }
    }
}
