using BruTile;
using BruTile.Cache;
using GeoAPI.Geometries;
using System;
using System.Drawing;
using System.IO;

namespace Lorvatra.Data.WebMap
{
    /// <summary>
    /// A map source over a BruTile tile source, with its own tile cache for GetBitmap.
    /// </summary>
    public class BrutileServiceProvider : ServiceProvider
    {
        public BrutileServiceProvider(string name, ITileSource tileSource, ITileCache<byte[]> tileCache)
            : base(name)
        {
            TileSource = tileSource;
            TileCache = tileCache;
        }

        public ITileSource TileSource { get; private set; }
        public ITileCache<byte[]> TileCache { get; private set; }

        /// <summary>
        /// Reads the tile from the cache, otherwise from the tile source, which is then cached. A
        /// failure gives an image of the error message.
        /// </summary>
        public override Bitmap GetBitmap(int x, int y, Envelope envelope, int zoom)
        {
            try
            {
                var index = new TileIndex(x, y, zoom.ToString());
                var bytes = TileCache.Find(index);
                if (bytes == null)
                {
                    bytes = TileSource.Provider.GetTile(new TileInfo { Index = index });
                    TileCache.Add(index, bytes);
                }
                return new Bitmap(new MemoryStream(bytes));
            }
            catch (Exception ex)
            {
                return ExceptionToBitmap(ex, 256, 256);
            }
        }
    }
}
