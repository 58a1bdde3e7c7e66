// Stand-in for BruTile: a tile's index (column, row, level id) and its extent.
namespace BruTile
{
    public struct TileIndex
    {
        public TileIndex(int col, int row, string level)
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; }
        public int Row { get; }
        public string Level { get; }
    }

    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public Extent Extent { get; set; }
    }
}
