// Stand-in for BruTile: the tile grid (schema, resolutions, y-axis, extent) as the callers fill it.
using System.Collections.Generic;

namespace BruTile
{
    /// <summary>
    /// Declares only the name, SRS, format and resolutions, while BruTile's ITileSchema also
    /// declares the extent, the y-axis and per-level tile sizes and origins; here those sit on
    /// TileSchema alone.
    /// </summary>
    public interface ITileSchema
    {
        string Name { get; }
        string Srs { get; }
        string Format { get; }
        IDictionary<string, Resolution> Resolutions { get; }
    }

    public class TileSchema : ITileSchema
    {
        public TileSchema()
        {
            Resolutions = new Dictionary<string, Resolution>();
        }

        public IDictionary<string, Resolution> Resolutions { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public YAxis YAxis { get; set; }
        public Extent Extent { get; set; }
        public double OriginX { get; set; }
        public double OriginY { get; set; }
        public string Name { get; set; }
        public string Format { get; set; }
        public string Srs { get; set; }
    }

    public class Resolution
    {
        public string Id { get; set; }
        public double UnitsPerPixel { get; set; }
    }

    /// <summary>TMS counts rows upward from the bottom, OSM downward from the top.</summary>
    public enum YAxis
    {
        TMS,
        OSM
    }

    public struct Extent
    {
        public Extent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }
    }
}
