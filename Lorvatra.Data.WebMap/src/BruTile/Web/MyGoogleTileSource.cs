/*
 * Wires a MyGoogleRequest into a WebTileProvider with a MyGoogleSchema. That schema takes no map
 * type, so all layers share one grid. The shorter constructors pass a NullCache and no fetch
 * delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class MyGoogleTileSource: TileSource
    {
        public MyGoogleTileSource(GoogleMapType mapType)
            : this(new MyGoogleRequest(mapType), new NullCache(), null)
        {

        }

        public MyGoogleTileSource(MyGoogleRequest request)
            : this(request, new NullCache(), null)
        { }

        public MyGoogleTileSource(MyGoogleRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
            : base(new WebTileProvider(request, persistentCache, fetchTile), new MyGoogleSchema())
        { }
    }
}
