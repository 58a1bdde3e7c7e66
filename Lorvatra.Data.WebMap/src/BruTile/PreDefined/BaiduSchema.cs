/*
 * Defines the tile grid for Baidu tiles: 256-pixel PNG tiles with a TMS y-axis, their own origin
 * and extent, and sixteen resolutions keyed by level.
 */
using System.Globalization;

namespace BruTile.PreDefined
{
    /// <summary>
    /// Tile schema for Baidu Maps
    /// </summary>
    public class BaiDuSchema : TileSchema
    {
        public BaiDuSchema()
        {
            //添加分辨率信息
            int[] resolutionArr = new int[] { 32768, 16384, 8192, 4096, 2048, 1024, 512, 256, 128, 64, 32, 16, 8, 4, 2, 1 };

            // Keys run from 3 to 18, and the units-per-pixel values are powers of two, from 32768
            // at key 3 down to 1 at key 18.
            int index = 3;
            foreach (int resItem in resolutionArr)
            {
                Resolutions.Add(index.ToString(), new Resolution
                {
                    Id = index.ToString(CultureInfo.InvariantCulture),
                    UnitsPerPixel = resItem
                });
                index++;
            }

            Height = 256;
            Width = 256;
            Extent = new Extent( 8144130.1660816500, 1333304.7022769200, 15797359.6565561000, 7154070.7936236600);
            OriginX = -25166655.3427892;
            OriginY = 25186940.3427892000;
            Name = "BaiduSchema";
            Format = "png";
            YAxis = YAxis.TMS;
            Srs = "EPSG:3857";
        }
    }
}
