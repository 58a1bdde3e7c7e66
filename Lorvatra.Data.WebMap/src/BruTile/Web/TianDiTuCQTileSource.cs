/*
 * Wires a TianDiTuCQRequest into a WebTileProvider with a TianDiTuCQSchema built from the
 * request's map type, so the level range follows the layer. The shorter constructors pass a
 * NullCache and no fetch delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class TianDiTuCQTileSource: TileSource
    {
        public TianDiTuCQTileSource(TianDiTuCQMapType mapType)
            : this(new TianDiTuCQRequest(mapType), new NullCache(), null)
        {

        }

        public TianDiTuCQTileSource(TianDiTuCQRequest request)
            : this(request, new NullCache(), null)
        { }

        /// <summary>
        /// The schema gets the map type only once, so changing MapType later affects the URLs but
        /// not the levels.
        /// </summary>
        public TianDiTuCQTileSource(TianDiTuCQRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
			: base(new WebTileProvider(request, persistentCache, fetchTile), new TianDiTuCQSchema(request.MapType))
			{ }
    }
}
