// Stand-in for BruTile.Web: a provider that asks its cache first, else fetches the request's URL
// (through the fetch delegate, or an HTTP GET when none is given) and stores the bytes in the cache.
using System;
using System.Net;
using BruTile.Cache;

namespace BruTile.Web
{
    public interface IRequest
    {
        Uri GetUri(TileInfo info);
    }

    public class WebTileProvider : ITileProvider
    {
        private readonly IRequest _request;
        private readonly IPersistentCache<byte[]> _persistentCache;
        private readonly Func<Uri, byte[]> _fetchTile;

        public WebTileProvider(IRequest request, IPersistentCache<byte[]> persistentCache = null, Func<Uri, byte[]> fetchTile = null)
        {
            _request = request;
            _persistentCache = persistentCache ?? new NullCache();
            _fetchTile = fetchTile ?? HttpGet;
        }

        public byte[] GetTile(TileInfo tileInfo)
        {
            var bytes = _persistentCache.Find(tileInfo.Index);
            if (bytes != null) return bytes;
            bytes = _fetchTile(_request.GetUri(tileInfo));
            if (bytes != null) _persistentCache.Add(tileInfo.Index, bytes);
            return bytes;
        }

        private static byte[] HttpGet(Uri uri)
        {
            using (var client = new WebClient())
            {
                return client.DownloadData(uri);
            }
        }
    }

    public enum GoogleMapType
    {
        Normal,
        GoogleTerrain,
        GoogleLabels
    }
}
