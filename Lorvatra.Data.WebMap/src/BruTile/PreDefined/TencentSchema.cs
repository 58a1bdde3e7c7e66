/*
 * Defines the tile grid for Tencent tiles: 256-pixel PNG tiles in EPSG:3857, a TMS y-axis, an
 * origin at equal negative and positive offsets, and fifteen resolutions, each half the one
 * before.
 */
using System.Globalization;

namespace BruTile.PreDefined
{
    /// <summary>
    /// Tile schema for Tencent Maps
    /// </summary>
    public class TencentSchema : TileSchema
    {
        public TencentSchema()
        {
            //添加分辨率信息
            double[] resolutionArr = new double[] {  9783.93962049996, 4891.96981024998, 2445.98490512499, 1222.992452562495, 611.49622628138, 305.748113140558, 152.874056570411, 76.4370282850732, 38.2185141425366, 19.1092570712683, 9.55462853563415, 4.77731426794937, 2.388657133974685, 1.1943285668550503, 0.5971642835598172 };

            // Keys run from 4 to 18, so the coarsest value sits at key 4 and the finest at key 18.
            // TileManager therefore treats 4 as the lowest level for this schema.
            int index = 4;
            foreach (double resItem in resolutionArr)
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
            YAxis = YAxis.TMS;
            Extent = new Extent(9649053.13255268, 2346196.27513588, 14879272.3688864, 6324109.49713618);

            OriginX = -20037508.3427890;
            OriginY = 20037508.3427890;
            Name = "TencentSchema";
            Format = "png";
            Srs = "EPSG:3857";
        }
    }
}
