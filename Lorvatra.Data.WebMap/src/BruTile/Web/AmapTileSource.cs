/*
 * Wires an AmapRequest into a WebTileProvider and pairs it with an AmapSchema built from the
 * request's map type. The shorter constructors pass a NullCache and no fetch delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class AmapTileSource: TileSource
    {
        public AmapTileSource(AmapMapType mapType)
            : this(new AmapRequest(mapType), new NullCache(), null)
        {

        }

        public AmapTileSource(AmapRequest request)
            : this(request, new NullCache(), null)
        { }

        /// <summary>
        /// The schema receives the map type value only once, so setting request.MapType later
        /// changes the URLs but not the grid.
        /// </summary>
        public AmapTileSource(AmapRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
            : base(new WebTileProvider(request, persistentCache, fetchTile), new AmapSchema(request.MapType))
        { }
    }
}
