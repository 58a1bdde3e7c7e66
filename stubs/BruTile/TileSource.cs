// Stand-in for BruTile: a tile source pairs a schema (the grid) with a provider (the tile bytes).
namespace BruTile
{
    public interface ITileProvider
    {
        byte[] GetTile(TileInfo tileInfo);
    }

    public interface ITileSource
    {
        ITileSchema Schema { get; }
        ITileProvider Provider { get; }
    }

    public class TileSource : ITileSource
    {
        public TileSource(ITileProvider tileProvider, ITileSchema tileSchema)
        {
            Provider = tileProvider;
            Schema = tileSchema;
        }

        public ITileSchema Schema { get; }
        public ITileProvider Provider { get; }
    }
}
