/*
 * Wires a TianDiTuRequest into a WebTileProvider with a TianDiTuSchema, which gives every layer
 * the same levels, 3 to 18. The shorter constructors pass a NullCache and no fetch delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class TianDiTuTileSource: TileSource
    {
        public TianDiTuTileSource(TianDiTuMapType mapType)
            : this(new TianDiTuRequest(mapType), new NullCache(), null)
        {

        }

        public TianDiTuTileSource(TianDiTuRequest request)
            : this(request, new NullCache(), null)
        { }

        public TianDiTuTileSource(TianDiTuRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
			: base(new WebTileProvider(request, persistentCache, fetchTile), new TianDiTuSchema(request.MapType))
			{ }
    }
}
