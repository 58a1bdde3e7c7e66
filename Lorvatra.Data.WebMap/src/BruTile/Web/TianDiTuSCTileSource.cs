/*
 * Wires a TianDiTuSCRequest into a WebTileProvider with a TianDiTuSCSchema built from the
 * request's map type. As a result, Map and Roads get a narrower level range than Satellite. The
 * shorter constructors pass a NullCache and no fetch delegate.
 */
using BruTile.Cache;
using BruTile.PreDefined;
using System;

namespace BruTile.Web
{
    public class TianDiTuSCTileSource: TileSource
    {
        public TianDiTuSCTileSource(TianDiTuSCMapType mapType)
            : this(new TianDiTuSCRequest(mapType), new NullCache(), null)
        {

        }

        public TianDiTuSCTileSource(TianDiTuSCRequest request)
            : this(request, new NullCache(), null)
        { }

        public TianDiTuSCTileSource(TianDiTuSCRequest request, IPersistentCache<byte[]> persistentCache = null,
           Func<Uri, byte[]> fetchTile = null)
            : base(new WebTileProvider(request, persistentCache, fetchTile), new TianDiTuSCSchema(request.MapType))
        { }
    }
}
